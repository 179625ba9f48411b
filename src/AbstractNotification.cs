using UnityEngine;

/// <summary>
/// Notification slid over the screens: it goes into Intro on its first update, stays m_Timer
/// seconds in Idle, then goes Out. NotificationManager hands it its message.
/// </summary>
public abstract class AbstractNotification : AbstractMoveButtonScreen
{
	protected enum State
	{
		STATE_IDLE = (int)GameplayStates.Idle
	}

	public SpriteText m_Description;

	protected ApplicationConfig.NOTIFICATION m_Type;
	protected float m_Timer;

	protected virtual void Awake()
	{
	}

	protected override void PreProcess()
	{
		m_ScreenStateMachine.SetState((int)GameplayStates.Intro);
	}

	protected override void StateIdleUpdate()
	{
		m_Timer -= Time.deltaTime;
		if (m_Timer <= 0f)
		{
			m_ScreenStateMachine.SetState((int)GameplayStates.Out);
		}
	}

	public virtual void SetInfosNotification(NotificationManager.MessageDisplay i_Notification)
	{
	}
}
