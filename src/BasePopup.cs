using UnityEngine;

/// <summary>
/// Base of the popups that PopupManager opens. HidePopup moves the state machine to Out, where the
/// popup is destroyed (on the first out update unless the subclass does it sooner); PopupManager
/// drops it once it is destroyed. Only the popup on top answers the Android back key.
/// </summary>
public class BasePopup : AbstractPopup
{
	/// <summary>
	/// State ids for m_ScreenStateMachine, the values of AbstractScreen.GameplayStates.
	/// </summary>
	public static class AnimeState
	{
		public const int IDLE = (int)GameplayStates.Idle;
		public const int OUT = (int)GameplayStates.Out;
	}

	protected const int STATE_IDLE = (int)GameplayStates.Idle;

	/// <summary>
	/// Run when the back key is pressed while this popup is on top.
	/// </summary>
	protected Callback m_AndroidBackMethod;

	protected override void OnDestroy()
	{
		if (PopupManager.Instance != null)
		{
			PopupManager.Instance.ClosePopup(this);
		}
		base.OnDestroy();
	}

	/// <summary>
	/// The popup stays on top until it is destroyed, so in the frame it closes neither the popup
	/// below nor the screen sees the same key press.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		if (Input.GetKeyDown(KeyCode.Escape) && PopupManager.Instance.TopPopup == this && m_AndroidBackMethod != null)
		{
			m_AndroidBackMethod();
		}
	}

	protected override void StateOutUpdate()
	{
		Destroy(gameObject);
	}

	public virtual void HidePopup()
	{
		m_ScreenStateMachine.SetState(AnimeState.OUT);
	}

	/// <summary>
	/// Receives the info given to PopupManager.ShowGenericPopup; the popups that use it cast it.
	/// </summary>
	public virtual void SetInfoPopup(PopupManager.SetInfoPopup i_Info)
	{
	}
}
