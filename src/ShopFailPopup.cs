using UnityEngine;

/// <summary>
/// ShopFailPopup Script
/// Display when the purchase failed
/// Click 'OK' will quit the popup
/// </summary>
public class ShopFailPopup : BasePopup
{

    #region OverrideMethods
    protected override void StateIntroUpdate()
    {
        base.StateIntroUpdate();
        m_ScreenStateMachine.SetState(AnimeState.IDLE);
    }

    /// <summary>
    /// Destroyed as soon as the out state is entered.
    /// </summary>
    protected override void StateOutEnter()
    {
        base.StateOutEnter();
        GameObject.Destroy(gameObject); // Destroy GameObject
    }
    #endregion // OverrideMethods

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
