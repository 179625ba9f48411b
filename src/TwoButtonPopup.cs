/*
 * Shows a dialog with a title, a message and two labelled buttons, each with an optional callback,
 * all taken from a PopupManager.SetInfoTwoButton in SetInfoPopup. Tapping a button runs its
 * callback, if any, then hides the popup. No Android back handler or button sound is set up here.
 */
using UnityEngine;

/// <summary>
/// TwoButtonPopup Script
/// Popup that contains 2 buttons & callback functions for each buttons
/// </summary>
public class TwoButtonPopup : BasePopup
{
    private Callback m_CallbackEnd;
    private Callback m_CallbackEnd2;

    public SpriteText m_TextBtn;
    public SpriteText m_TextBtn2;
    public SpriteText m_Desc;
    public SpriteText m_title;

    #region StandardCallbackFunctions
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Reset All Event Assignements
        m_TextBtn = null;
        m_TextBtn2 = null;
        m_Desc = null;
        m_title = null;
    }
    #endregion //StandardCallbackFunctions

    #region OverrideMethods
    protected override void StateIntroUpdate()
    {
        base.StateIntroUpdate();
        m_ScreenStateMachine.SetState(AnimeState.IDLE); // Set Next State 
    }
    #endregion // OverrideMethods

    #region OtherMethods
    public override void SetInfoPopup(PopupManager.SetInfoPopup info)
    {
        try
        {
            // Any exception is swallowed. Assignments run in order, so if m_TextBtn is null both
            // callbacks are already stored but neither button label is set.
            var infoMsg = (PopupManager.SetInfoTwoButton)info;
            m_title.Text = infoMsg.s_Title;
            m_Desc.Text = infoMsg.s_Message;
            m_CallbackEnd = infoMsg.s_Callback1;
            m_CallbackEnd2 = infoMsg.s_Callback2;
            m_TextBtn.Text = infoMsg.s_TextBtn1;
            m_TextBtn2.Text = infoMsg.s_TextBtn2;

        }
        catch
        {
        }
    }
    #endregion // OtherMethods

    #region CallbackFunctions
    public void ButtonOneOnTap()
    {
        if (m_CallbackEnd != null)
        {
            m_CallbackEnd();

        }
        // A null m_CallbackEnd is skipped, so the button still closes the popup.
        HidePopup();
    }

    public void ButtonTwoOnTap()
    {
        if (m_CallbackEnd2 != null)
        {
            m_CallbackEnd2();
        }
        HidePopup();
    }
    #endregion // CallbackFunctions
}
