/*
 * Rebuilds the level list every time the screen is shown. It creates one button per entry in
 * ProgressionManager.m_LevelProgression and labels it from a localized template. Each button is
 * wired to ButtonLevelOnClick with its zero-based level index as a string.
 */
using UnityEngine;

public class LevelSelectorScreen: UIScreen
{
	public GameObject m_RefBtnLevel;
    public UIScrollList m_ScrollList;
    public int m_NumLevel;
	public string m_LocalizedID_Level_Btn;

	public override void ShowScreen ()
	{
		base.ShowScreen ();
		InitList();
	}

	void InitList()
	{
		// Clearing first keeps repeated ShowScreen calls from stacking duplicate buttons.
		m_ScrollList.ClearList(true);

		m_NumLevel = ProgressionManager.Instance.m_LevelProgression.Count;

		// Labels are one-based while the action argument is zero-based: the third button reads "3"
		// but sends "2".
		for (int index = 1; index <= m_NumLevel; index++)
		{
			GameObject btnLevel = Instantiate(m_RefBtnLevel) as GameObject;	
			m_ScrollList.AddItem(btnLevel);
			
			UIListButton button = btnLevel.GetComponent<UIListButton>();

			button.Text = LocalizationManager.Instance.GetString(m_LocalizedID_Level_Btn).Replace("$value$", index.ToString());	
			// The same handler is bound for both TAP and RELEASE events.
			UIManager.AddAction<LevelSelectorScreen>(button, gameObject, "ButtonLevelOnClick", POINTER_INFO.INPUT_EVENT.TAP, (index-1).ToString ());
			UIManager.AddAction<LevelSelectorScreen>(button, gameObject, "ButtonLevelOnClick", POINTER_INFO.INPUT_EVENT.RELEASE, (index-1).ToString ());
		}
		m_ScrollList.ScrollToItem (0, 0);
	}
	public void ButtonBackOnClick()
	{
		ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.MainMenuScreen);
		PlayButtonSfx ();
	}
	public void ButtonLevelOnClick(string levelToLoad)
	{
        // Parses the index string bound in InitList back into the zero-based level number.
        ProgressionManager.Instance.Goto(int.Parse(levelToLoad));
		PlayButtonSfx ();
	}
}
