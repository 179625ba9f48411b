using UnityEngine;

/// <summary>
/// QuitPopup Script
/// Displays a popup with 2 buttons(YES/NO) and a standard message
/// Allows the player to confirm if he wants to quit the game(Yes) or stay(No)
/// </summary>
public class QuitPopup : BasePopup
{
    #region CallbackStandardFunctions
    protected override void Awake()
    {
        base.Awake();
    }
    #endregion // CallbackStandardFunctions

    #region OverrideMethods
    /// <summary>
    /// Does not call the base intro update and goes straight to idle.
    /// </summary>
    protected override void StateIntroUpdate()
    {
        m_ScreenStateMachine.SetState(AnimeState.IDLE);
    }

    protected override void StateOutUpdate()
    {
        GameObject.Destroy(gameObject);
    }
    #endregion // OverrideMethods

    #region CallbackMethods
    public void ButtonNoOnTap()
    {
        m_ScreenStateMachine.SetState(AnimeState.OUT);
    }

    /// <summary>
    /// Profiles are saved before Application.Quit so progress is not lost; the popup itself is
    /// never closed on this path.
    /// </summary>
    public void ButtonYesOnTap()
    {
        ProfileManager.Instance.SaveAllFiles();
        Application.Quit(); // Quit the game
    }
    #endregion // CallbackMethods
}
