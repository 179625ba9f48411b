/*
 * Shows a yes/no confirmation dialog whose title, message and two optional callbacks come from a
 * PopupManager.SetInfoConfirm passed to SetInfoPopup. Awake sets default texts and routes the
 * Android back action to the No handler. Each button runs its callback if one is set, then hides
 * the popup and plays the button sound.
 */
using UnityEngine;

/// <summary>
/// ConfirmPopup Script
/// Confirm popup that displays an yes and no button
/// It allows player to yes or no
/// Callback functions can be assigned for either choice
/// </summary>
public class ConfirmPopup : BasePopup
{
    /// <summary>
    /// Stay null until SetInfoPopup supplies them; a null callback makes its button only close the
    /// popup.
    /// </summary>
    private Callback m_CallbackConfirmYes;
    private Callback m_CallbackConfirmNo;

    public SpriteText m_Message;
    public SpriteText m_Title;
    public SpriteText m_TextBtnNo;
    public SpriteText m_TextBtnYes;

    #region CallbackStandardFunctions
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_AndroidBackMethod -= ButtonNoOnTap;
        // Clear All Event Assignments
        m_Message = null;
        m_Title = null;
        m_TextBtnNo = null;
        m_TextBtnYes = null;
    }

    protected override void Awake()
    {
        base.Awake();
        m_AndroidBackMethod += ButtonNoOnTap;
        // These defaults remain if SetInfoPopup fails. SetInfoPopup must run after Awake, or these
        // lines overwrite its title and message.
        m_Title.text = "CONFIRM";
        m_Message.text = string.Empty;
        m_AudioManager = FabricManagerExt.Instance;
    }
    #endregion //CallbackStandardFunctions
    #region OverrideMethods
    protected override void StateIntroUpdate()
    {
        base.StateIntroUpdate();
        // Set Next State 
        m_ScreenStateMachine.SetState(AnimeState.IDLE);
    }

    protected override void StateOutEnter()
    {
        base.StateOutEnter();
        GameObject.Destroy(gameObject); // Destroy GameObject
    }
    #endregion // OverrideMethods

    #region OtherMethods
    public override void SetInfoPopup(PopupManager.SetInfoPopup info)
    {
        // A null or wrong-typed info throws here and the error is swallowed, so the popup keeps
        // the Awake defaults and has no callbacks.
        try
        {
            var infoMsg = (PopupManager.SetInfoConfirm)info;
            m_Title.Text = infoMsg.s_Title;
            m_Message.Text = infoMsg.s_Message;
            m_CallbackConfirmYes = infoMsg.s_CallBackYes;
            m_CallbackConfirmNo = infoMsg.s_CallBackNo;
        }
        catch
        {
        }
    }
    #endregion // OtherMethods

    #region CallbackFunctions
    public void ButtonNoOnTap()
    {
        if (m_CallbackConfirmNo != null)
        {
            m_CallbackConfirmNo();
        }
        HidePopup();
        PlayButtonSfx();
    }

    public void ButtonYesOnTap()
    {
        if (m_CallbackConfirmYes != null)
        {
            m_CallbackConfirmYes();
        }
        HidePopup();
        PlayButtonSfx();
    }
    #endregion // CallbackFunctions

}
