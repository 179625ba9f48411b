using UnityEngine;

/// <summary>
/// ShopCancelPopup Script
/// Display when the purchase offer has been cancelled
/// Click 'OK' will quit the popup
/// </summary>
public class ShopCancelPopup : BasePopup
{

    #region overridemethods
    protected override void StateIntroUpdate()
    {
        base.StateIntroUpdate();
        m_ScreenStateMachine.SetState(AnimeState.IDLE);
    }

    /// <summary>
    /// Destroyed on entering the out state; the OK button only has to request OUT.
    /// </summary>
    protected override void StateOutEnter()
    {
        base.StateOutEnter();
        GameObject.Destroy(gameObject); // Destroy GameObject
    }
    #endregion // overridemethods

    #region CallbackMethods
    /// <summary>
    /// Bound to the OK button; closes without any callback.
    /// </summary>
    public void ButtonCancelOnTap()
    {
        m_ScreenStateMachine.SetState(AnimeState.OUT);
    }
    #endregion // CallbackMethods
}
