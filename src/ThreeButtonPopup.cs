using UnityEngine;

/// <summary>
/// ThreeButtonPopup Script
/// Popup that contains 3 buttons & callback functions for each buttons
/// </summary>
public class ThreeButtonPopup : BasePopup
{
    /// <summary>
    /// One callback per button, each optional; only the tapped button's callback runs.
    /// </summary>
    private Callback m_CallbackEnd;
    private Callback m_CallbackEnd2;
    private Callback m_CallbackEnd3;

    public SpriteText m_TextBtn;
    public SpriteText m_TextBtn2;
    public SpriteText m_TextBtn3;
    public SpriteText m_Desc;
    public SpriteText m_title;

    #region CallbackStandardFunctions
    /// <summary>
    /// No Android back handler is registered, so back does not close this popup.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Reset All Event Assignements
        m_TextBtn = null;
        m_TextBtn2 = null;
        m_Desc = null;
        m_title = null;
    }
    #endregion //CallbackStandardFunctions

    #region OverrideMethods
    protected override void StateIntroUpdate()
    {
        base.StateIntroUpdate();
        // Set Next StateEnd 
        m_ScreenStateMachine.SetState(AnimeState.IDLE);
    }

    protected override void StateOutUpdate()
    {
        GameObject.Destroy(gameObject); // Destroy GameObject
    }
    #endregion // OverrideMethods

    #region OtherMethods
    /// <summary>
    /// Callbacks are assigned before the button texts, so a missing text object still leaves the
    /// callbacks set when the cast succeeds.
    /// </summary>
    public override void SetInfoPopup(PopupManager.SetInfoPopup info)
    {
        try
        {
            var infoMsg = (PopupManager.SetInfoThreeButton)info;
            m_title.Text = infoMsg.s_Title;
            m_Desc.Text = infoMsg.s_Message;
            // Set Callback 
            m_CallbackEnd = infoMsg.s_Callback1;
            m_CallbackEnd2 = infoMsg.s_Callback2;
            m_CallbackEnd3 = infoMsg.s_Callback3;
            // Set Text 
            m_TextBtn.Text = infoMsg.s_TextBtn1;
            m_TextBtn2.Text = infoMsg.s_TextBtn2;
            m_TextBtn3.Text = infoMsg.s_TextBtn3;
        }
        catch
        {
        }
    }
    #endregion // OtherMethods

    #region CallbackMethods
    /// <summary>
    /// The callback runs first, then OUT is set, and the object is destroyed on the next out
    /// update.
    /// </summary>
    public void ButtonOneOnTap()
    {
        if (m_CallbackEnd != null)
        {
            m_CallbackEnd();
        }
        m_ScreenStateMachine.SetState(AnimeState.OUT);   // Play disapear animation and kill the object
    }

    public void ButtonTwoOnTap()
    {
        if (m_CallbackEnd2 != null)
        {
            m_CallbackEnd2();
        }
        m_ScreenStateMachine.SetState(AnimeState.OUT); // Play disapear animation and kill the object
    }

    public void ButtonThreeOnTap()
    {
        if (m_CallbackEnd3 != null)
        {
            m_CallbackEnd3();
        }
        m_ScreenStateMachine.SetState(AnimeState.OUT); // Play disapear animation and kill the object
    }
    #endregion // CallbackMethods
}
