/*
 * Level-select popup shown over a paused game. Awake sets timeScale to 0, and HidePopup sets it
 * back to 1. Start labels the buttons and enables those up to the furthest level reached. Choosing
 * a level restarts it through LevelManager, and any exit other than Back reopens the start popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using static ApplicationConfig;


public class LevelPopup: BasePopup
{
	#region members
	
	public static string m_LocTitle = "LevelSelector_Title";

	
	public SpriteText m_TextTitle;
	
	public UIButton[] m_BtnsLevels;
	
	private bool mBacked = false;
	#endregion
	
	
	#region methods
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		ApplicationManager.Instance.HideStaticScreen(SCREEN.BackgroundScreen);
		
		m_TextTitle = null;
	}

	
	protected override void Awake()
	{
		base.Awake();
		
		m_TextTitle.Text = LocalizationManager.Instance.GetString(m_LocTitle);
		
		// Gameplay stays frozen while the popup is open.
		Time.timeScale = 0;

		m_AndroidBackMethod += Button_Back_OnClick;
		
		// Clears the music tracking, so menu music counts as not started.
		FabricManagerExt.Instance.m_MenuMusicStarted = false;
		FabricManagerExt.Instance.m_CurrentMusic = "";		
	}
	
	
	protected override void Start()
	{
		base.Start();

		ApplicationManager.Instance.LoadStaticScreen(SCREEN.BackgroundScreen);

		// INIT BUTTONS
		for(int i = 0; i < m_BtnsLevels.Length; ++i)
		{
			// Fills {0} with the 1-based number, so index 0 reads level 1; button i is enabled
			// when i is at most GetMaxLevelReached, so a max of 2 enables buttons 0 to 2.
			m_BtnsLevels[i].Text = LocalizationManager.Instance.GetString("Level_Label").Replace("{0}", (i+1).ToString());
			
			// UNLOCK IF NEEDED
			if(i <= CurrentUserManager.Instance.GetMaxLevelReached())
				m_BtnsLevels[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
			else
				m_BtnsLevels[i].SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		mBacked = false;
	}

	
	public override void HidePopup()
	{
		Time.timeScale = 1;
		
		base.HidePopup();
	}
	
	/// <summary>
	/// Only Back sets mBacked, so every other exit, including a level choice, shows the start
	/// popup.
	/// </summary>
	protected override void StateOutEnter ()
	{
		if(!mBacked)
		{
			PopupManager.Instance.ShowPopup(POPUP.StartPopup);
		}
		base.StateOutEnter ();
	}
	
	//--------------------
	// PUBLIC FUNCTIONS 
	//--------------------
	public void Button_Back_OnClick()
	{
		mBacked = true;
		// mBacked is set first, so StateOutEnter skips the start popup whenever it runs.
		HidePopup();
		ApplicationManager.Instance.LoadScreen(SCREEN.MainMenuScreen);
		
		PlayButtonSfx();
	}
	
	
	public void Button_Go_OnClick(string _level)
	{
		// int.Parse throws a FormatException if the button passes a non-numeric string.
		int l_level = int.Parse(_level);

		// send flurry event
		Dictionary<string, string> l_paramFlurry = new Dictionary<string, string>();
		// The event parameter is 1-based: a _level of "0" is sent as "1".
		l_paramFlurry.Add("1", (l_level + 1).ToString());
		
		FlurryManager.Instance.SendEventWithPAram("Game Start", l_paramFlurry);

		// restart level
		LevelManager.Instance.Restart(l_level);
		
		HidePopup();
		
		PlayButtonSfx();
	}

	#endregion
}
