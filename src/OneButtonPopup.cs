/*
 * Shows a dialog with a title, a description and one button whose optional callback comes from a
 * PopupManager.SetInfoOneButton. The Android back action is bound to the same handler as the
 * button, and the intro state goes straight to idle.
 */
using UnityEngine;

/// <summary>
/// OneButtonPopup Script
/// Popup that contains one button
/// </summary>
public class OneButtonPopup : BasePopup
{
    protected Callback m_CallbackEnd;

    public SpriteText m_TextBtn;
    public SpriteText m_Desc;
    public SpriteText m_title;

    #region CallbackStandardFunctions
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_AndroidBackMethod -= ButtonOneOnTap;
        // Reset All Event Assignements
        m_TextBtn = null;
        m_Desc = null;
        m_title = null;
    }
    protected override void Awake()
    {
        base.Awake();
        m_AndroidBackMethod += ButtonOneOnTap;
    }
    #endregion //CallbackStandardFunctions

    #region OverrideMethods
    protected override void StateIntroUpdate()
    {
        base.StateIntroUpdate();
        // Set Next State 
        m_ScreenStateMachine.SetState(AnimeState.IDLE);
    }
    #endregion // OverrideMethods

    #region OtherMethods
    public override void SetInfoPopup(PopupManager.SetInfoPopup info)
    {
        try
        {
            // A null or wrong-typed info is caught and ignored, so the texts keep their scene
            // values and m_CallbackEnd stays null.
            var infoMsg = (PopupManager.SetInfoOneButton)info;
            m_title.Text = infoMsg.s_Title;
            m_Desc.Text = infoMsg.s_Message;
            m_CallbackEnd = infoMsg.s_Callback1;
        }
        catch
        {
        }
    }
    #endregion // OtherMethods

    #region CallbackFunctions
    /// <summary>
    /// Back presses land here too, so back and the button behave identically: callback first, then
    /// hide and sound.
    /// </summary>
    public void ButtonOneOnTap()
    {
        if (m_CallbackEnd != null)
        {
            m_CallbackEnd();
        }
        HidePopup();
        PlayButtonSfx();
    }
    #endregion // CallbackFunctions
}
