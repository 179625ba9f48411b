/*
 * Shows the mission goals and a paged list of mission names. Awake collects the unlocked missions
 * from MissionManager into m_AllMissions and sets the localized titles. Start fills each
 * m_GoalsDisplay slot from MissionManager by slot index, resets to page 0 and draws the first
 * page. The page buttons move m_CurrentPage, then CheckLockBtns and UpdateGoals redraw from it.
 * The back button and the Android back hook return to the previous screen, and the background
 * screen loaded in Start is hidden again in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/////////////////////////////////////////////////////////////
/// 
/// UI Screen
/// 
/////////////////////////////////////////////////////////////

public class AchievementsScreen : UIScreen 
{
	public static string m_LocTitle = "ScreenMissions_Title";
	public static string m_LocTitleCurrent = "Current_Mission_Title";
	public static string m_LocTitleCompleted = "Completed_Mission_Title";
	
	// referances
	public SpriteText   m_TextTitle;
	public SpriteText   m_TextTitleCurrent;
	public SpriteText   m_TextTitleCompleted;
	
	public GoalDisplay[] m_GoalsDisplay;
	public GoalDisplay[] m_GoalsDisplay_Complete;
	/// <summary>
	/// Missions per page, used as the stride from a page number to its first mission index; with 3,
	/// page 2 starts at index 6.
	/// </summary>
	public int m_GoalsDisplayCount = 3;
	
	public UIButton m_ButtonBack;
	public UIButton m_ButtonNext;
	
	// states
	private List<BaseMission>	m_AllMissions;
	/// <summary>
	/// Zero-based page into m_AllMissions; after Start, only the page buttons change it.
	/// </summary>
	private int m_CurrentPage;
	
	
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    override protected void OnDestroy() 
	{
		// Removes the handler added in Awake, so the back delegate no longer calls into this
		// destroyed screen.
		m_AndroidBackMethod -= Button_Back_OnClick;

		ApplicationManager.Instance.HideStaticScreen( ApplicationConfig.SCREEN.BackgroundScreen );
		
		m_TextTitle = null;
		m_TextTitleCompleted = null;
		m_TextTitleCurrent = null;		
		m_AllMissions = null;
        base.OnDestroy();
    }

    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    override protected void Awake()
    {
        base.Awake();
		
		// Only ones Unlocked Missions are visible
		m_AllMissions = new List<BaseMission>();
		// Keeps only unlocked missions, in the order the mission collection enumerates them; the
		// list is built once, here.
		IEnumerator<BaseMission> lMissionEnum = MissionManager.Instance.GetAllMissions().Values.GetEnumerator();
		while ( lMissionEnum.MoveNext() )
		{
			if(lMissionEnum.Current.Unlocked)
				m_AllMissions.Add(lMissionEnum.Current);
		} 
		// The enumerator is walked by hand, so it is disposed explicitly.
		lMissionEnum.Dispose();

		m_TextTitle.Text = LocalizationManager.Instance.GetString( m_LocTitle );
		m_TextTitleCurrent.Text = LocalizationManager.Instance.GetString( m_LocTitleCurrent );
		m_TextTitleCompleted.Text = LocalizationManager.Instance.GetString( m_LocTitleCompleted );
		m_AndroidBackMethod += Button_Back_OnClick;
	}

    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    override protected void Start()
    { 
        base.Start();
		
		for (int a = 0; a < m_GoalsDisplay.Length; a++)
		{
			// Slot index a is passed straight to MissionManager as the mission index, so slot 0
			// shows mission 0, slot 1 shows mission 1, and so on.
			string          pDescription = MissionManager.Instance.GetMissionDescription(a);
			if (MissionManager.Instance.GetMissionShowProgress(a))
			{
				// Progress text is appended after a space only for missions that report progress
				// should be shown.
				pDescription = pDescription.ToString() + " " + MissionManager.Instance.GetMissionTextProgress(a);
			}
            m_GoalsDisplay[a].InitGoal(pDescription, MissionManager.Instance.GetReward(a), MissionManager.Instance.GetMissionComplete(a), a);
        }
		m_CurrentPage = 0;
		CheckLockBtns();
		UpdateGoals();

        // Paired with the HideStaticScreen call in OnDestroy.
        ApplicationManager.Instance.LoadStaticScreen( ApplicationConfig.SCREEN.BackgroundScreen, null );
    }
	
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    public override void UnlockScreen()
    {
		base.UnlockScreen();
    }

	//--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
	private void UpdateGoals()
	{
		// The slots of page p use indices p*count, p*count+1 and p*count+2, so with the default
		// count of 3, page 1 covers missions 3 to 5. Any slot past the end of m_AllMissions gets
		// an empty name and the hidden flag.
		int lCurrentFirstIndex = m_CurrentPage*m_GoalsDisplayCount;
		int lCurrentMiddleIndex = 1+m_CurrentPage*m_GoalsDisplayCount;
		int lCurrentLastIndex = 2+m_CurrentPage*m_GoalsDisplayCount;
		
		// hide invalid ones
		if(lCurrentFirstIndex < m_AllMissions.Count)
		{
			m_GoalsDisplay_Complete[0].InitCompleteGoal(m_AllMissions[lCurrentFirstIndex].Name, false);
		}
		else
		{
			m_GoalsDisplay_Complete[0].InitCompleteGoal(string.Empty, true);
		}
		
		// hide invalid ones
		if(lCurrentMiddleIndex < m_AllMissions.Count)
		{
			m_GoalsDisplay_Complete[1].InitCompleteGoal(m_AllMissions[lCurrentMiddleIndex].Name, false);
		}
		else
		{
			m_GoalsDisplay_Complete[1].InitCompleteGoal(string.Empty, true);
		}
		
		// hide invalid ones
		if(lCurrentLastIndex < m_AllMissions.Count)
		{
			m_GoalsDisplay_Complete[2].InitCompleteGoal(m_AllMissions[lCurrentLastIndex].Name, false);
		}
		else
		{
			m_GoalsDisplay_Complete[2].InitCompleteGoal(string.Empty, true);
		}
	}
	
	private void CheckLockBtns()
	{
		// Back is disabled only on page 0.
		int lCurrentFirstIndex = m_CurrentPage*m_GoalsDisplayCount;
		int lCurrentLastIndex = 2+m_CurrentPage*m_GoalsDisplayCount;

		if(lCurrentFirstIndex == 0)
		{
			m_ButtonBack.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else
		{
			m_ButtonBack.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		
		// Next stays enabled while missions exist beyond this page's last slot. With 5 missions,
		// page 0's last index is 2 and 2 < 4, so Next is on; with 3 missions, 2 < 2 fails, so Next
		// is off.
		if(lCurrentLastIndex < m_AllMissions.Count-1)
		{
			m_ButtonNext.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else
		{
			m_ButtonNext.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}

		// When both directions are disabled, all missions fit on one page, so both buttons are
		// hidden rather than shown greyed out.
		if((m_ButtonNext.controlState == UIButton.CONTROL_STATE.DISABLED) && 
			(m_ButtonBack.controlState == UIButton.CONTROL_STATE.DISABLED))
		{
			m_ButtonBack.gameObject.SetActive(false);
			m_ButtonNext.gameObject.SetActive(false);
		} 
		else 
		{
			m_ButtonBack.gameObject.SetActive(true);
			m_ButtonNext.gameObject.SetActive(true);
		}
	}
	
	
    //--------------------------------------------------------------------------
    // Buttons' handlers
    //--------------------------------------------------------------------------

	public void Button_Back_OnClick()
	{
		// Also wired to the Android back hook in Awake; the back sound plays after the previous
		// screen is requested.
		ApplicationManager.Instance.LoadPreviousScreen();
		PlayBackButtonSfx();
	}
	
    //--------------------------------------------------------------------------
	// Page event handlers
    //--------------------------------------------------------------------------

    public void OnBtnBack()
	{
		// Relies on CheckLockBtns having disabled this button on page 0; the button states are
		// re-evaluated before the goals are redrawn.
		m_CurrentPage--;
		CheckLockBtns();
		UpdateGoals();
	}
	
	public void OnBtnNext()
	{
		// Relies on CheckLockBtns having disabled Next on the last page; the page is then redrawn
		// from the new index.
		m_CurrentPage++;
		CheckLockBtns();
		UpdateGoals();
	}


}
