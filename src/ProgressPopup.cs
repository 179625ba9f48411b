using UnityEngine;

/// <summary>
/// ProgressPopup Script
/// Popup that contains a progress bar
/// Callback function can be set to update the progress value
/// </summary>
public class ProgressPopup : BasePopup
{
    public UIProgressBar m_Barre;
    public SpriteText m_Title;

    /// <summary>
    /// Polled every idle frame; its value is shown on the bar, where 1 or more means done.
    /// </summary>
    private CallbackReturn<float> m_Callback;
    private Callback m_CallbackEnd;

    #region StandardCallbackFunctions
    protected override void OnDestroy()
    {
        base.OnDestroy();

    }

    protected override void Awake()
    {
        base.Awake();
        m_Barre.Value = 0;
        m_Title.Text = "PROGRESS";
    }
    #endregion // StandardCallbackFunctions

    #region OverrideMethods
    /// <summary>
    /// While no progress callback is set, the popup stays in idle.
    /// </summary>
    protected override void StateIdleUpdate()
    {
        base.StateIdleUpdate();
        if (m_Callback != null)
        {
            m_Barre.Value = m_Callback();
            // Reaching 1 calls the end callback once, then leaves for OUT, so the end callback is
            // not called again.
            if (m_Barre.Value >= 1)
            { // if progress bar is full (1) -> callEndFunction(Transition) + destroy it
                if (m_CallbackEnd != null)
                {
                    m_CallbackEnd();
                }
                m_ScreenStateMachine.SetState(AnimeState.OUT);
            }
        }
        else
        {
            m_ScreenStateMachine.SetState(AnimeState.IDLE);
        }

    }

    protected override void StateIntroUpdate()
    {
        base.StateIntroUpdate();
        // Set Next State 
        m_ScreenStateMachine.SetState(AnimeState.IDLE);
    }

    /// <summary>
    /// Destroys on the first out update, so there is no out animation.
    /// </summary>
    protected override void StateOutUpdate()
    {
        GameObject.Destroy(gameObject); // Destroy GameObject
    }
    #endregion // OverrideMethods

    #region OtherMethods
    /// <summary>
    /// Called with the info given to PopupManager.ShowGenericPopup; a wrong info type leaves
    /// the bar with no callback.
    /// </summary>
    public override void SetInfoPopup(PopupManager.SetInfoPopup info)
    {
        try
        {
            var infoMsg = (PopupManager.SetInfoProgress)info;
            m_Title.Text = infoMsg.s_Title;
            m_Callback = infoMsg.s_Callback;
            m_CallbackEnd = infoMsg.s_CallbackEnd;
        }
        catch
        {
        }
    }
    #endregion // OtherMethods

}
