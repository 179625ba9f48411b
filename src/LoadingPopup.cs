using UnityEngine;

/// <summary>
/// LoadingPopup Script
/// Displays a loading popup and remains open till it is closed
/// </summary>
public class LoadingPopup : BasePopup
{
    /// <summary>
    /// Event name for closing the loading popup; the popup stays open until it moves to OUT.
    /// </summary>
    public static string m_CLOSE_LOADING_POPUP = "m_CLOSE_LOADING_POPUP"; // Event Trigger for Close Popup

    #region OverrideMethods
    protected override void StateIntroUpdate()
    {
        base.StateIntroUpdate();
        m_ScreenStateMachine.SetState(AnimeState.IDLE); // Set Next State 
    }

    /// <summary>
    /// The popup is destroyed as soon as the out state is entered, not after any out animation.
    /// </summary>
    protected override void StateOutEnter()
    {
        base.StateOutEnter();
        GameObject.Destroy(gameObject); // Destroy GameObject
    }
    #endregion // Override

    #region CallbackFunctions
    /// <summary>
    /// Close the popup
    /// </summary>
    private void ClosePopup()
    {
        m_ScreenStateMachine.SetState(AnimeState.OUT);
    }
    #endregion // CallbackFunctions
}
