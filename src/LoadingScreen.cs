/// <summary>
/// Screen shown between two screens or before a level. Loading is over once it is fully shown
/// (ApplicationManager unlocks input when its transition out ends): it then calls the ending
/// callback once, and ApplicationManager loads the real target.
/// </summary>
public class LoadingScreen : BaseScreen
{
	Callback m_EndingCallback;

	public void SetEndindCallback(Callback i_Callback)
	{
		m_EndingCallback = i_Callback;
	}

	protected override void Update()
	{
		base.Update();
		if (m_EndingCallback != null && !ApplicationManager.Instance.IsLockScreen)
		{
			Callback l_Callback = m_EndingCallback;
			m_EndingCallback = null;
			l_Callback();
		}
	}
}
