/*
 * In-game HUD. The Android back action and the pause button both play a click and open the pause
 * popup. The HUD camera is disabled when the first popup opens and re-enabled when the last one
 * closes. Awake subscribes these handlers, and OnDestroy unsubscribes them.
 */
using UnityEngine;

public class HUDGameScreen : UIScreen
{
	protected override void Awake ()
	{
		base.Awake ();
		m_AndroidBackMethod += ButtonPauseOnClick;
        // Static events outlive this screen, so OnDestroy removes these handlers; otherwise a
        // destroyed screen's handler would still run and touch mCamera.
        PopupManager.LastPopupClose += OnLastPopupClose;
        PopupManager.FirstPopupOpen += OnPopupOpen;
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		m_AndroidBackMethod -= ButtonPauseOnClick;
        PopupManager.LastPopupClose -= OnLastPopupClose;
        PopupManager.FirstPopupOpen -= OnPopupOpen;
	}
	
	protected override void StateIntroEnter ()
	{
		base.StateIntroEnter ();
		UnlockScreen ();
	}

	protected override void StateOutExit ()
	{
		// The camera is released from UIManager only when leaving Out.
		UIManager.instance.RemoveCamera (ref mCamera);
	}

	public void ButtonPauseOnClick()
	{
		PlayButtonSfx ();
        PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.PausePopup);
	}
	public void ButtonRetryOnClick()
	{
		PlayButtonSfx ();
        ProgressionManager.Instance.Retry();
	}
    public void OnLastPopupClose()
    {
        mCamera.enabled = true;
    }
    public void OnPopupOpen()
    {
        mCamera.enabled = false;
    }
}
