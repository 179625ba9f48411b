using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;

using DravatroSerialization;

/// <summary>
/// Singleton that holds every mission keyed by MissionID. It keeps three active slots filled from
/// the current tier and moves through tiers 1 to m_MaxTier.
/// </summary>
public class MissionManager : BaseManager
{
    public BaseMissionConfig m_MissionDataConfig;
    public bool m_UseLocalization;

	private static MissionManager m_Instance;
	
	protected Dictionary<int, BaseMission> m_MissionsList;

	public MissionManager()
    {
    }

    protected void OnLevelWasLoaded()
	{
    }

    protected override void OnDestroy()
	{
        base.OnDestroy();
        m_MissionDataConfig = null;
		if (m_Instance == this)
		{
			m_Instance = null;
		}
    }
    
    /// <summary>
    /// Must equal the length of m_ActiveMissions and the slot indices 0 to 2 used by
    /// InitMissionSystem and MissionNotification.
    /// </summary>
    int m_NumberOfMissionsAtTheSameTime = 3;
    int m_CurrentTier = 1;
    int m_MaxTier = 5;
	
    BaseMission[] m_ActiveMissions = new BaseMission[3];

   protected override void Awake()
	{
        // Take the instance via the Awake(); this method is called before Start().
        base.Awake();
        // The first instance wins, and later instances never replace it. OnDestroy clears it only
        // for that instance.
        if (m_Instance == null)
		{
            m_Instance = this;
        }
    }
	
	void Start()
	{
		// LoadGame looks missions up in m_MissionsList, so the configuration is loaded before the
		// save callbacks are registered.
		LoadMissionsConfiguration();
		Register();
	}
	
	public void Register()
	{
		ProfileManager.Instance.Register( 
				new RegisteredGameData(
					ProfileManager.ManagerId.Mission, 
					new Callback<BinaryReader>( LoadGame ),
					new Callback<BinaryWriter>( SaveGame ),
					new Callback( ResetData ) ),
					ProfileManager.GlobalFiles.GlobalFile );
	}
	
	public void UnRegister()
	{
		ProfileManager.Instance.Unregister( ProfileManager.ManagerId.Mission, ProfileManager.GlobalFiles.GlobalFile );
	}

    /// <summary>
    /// Reset current user data handled by this manager
    /// </summary>
	public void ResetData()
	{
	}

    /// <summary>
    /// Layout: count, then type, MissionID and mission data for each mission, then the current
    /// tier. LoadGame reads the same order.
    /// </summary>
    public void SaveGame(BinaryWriter ao_OutputStream)
    {
        DravatroSerializer<int>.Write(ao_OutputStream, m_MissionsList.Values.Count);
        
        foreach(BaseMission l_Mission in m_MissionsList.Values)
        {
            DravatroSerializer<int>.Write(ao_OutputStream, (int)(l_Mission.Type));
            DravatroSerializer<int>.Write(ao_OutputStream, l_Mission.MissionID);
            
            l_Mission.SaveData(ao_OutputStream);
        }
        
        DravatroSerializer<int>.Write(ao_OutputStream, m_CurrentTier);
    }

    public void LoadGame(BinaryReader ao_InputStream)
    {
        int l_Count = 0;
        DravatroSerializer<int>.Read(ao_InputStream, ref l_Count);
		for( int i = 0; i < l_Count; i++)
        {
            int l_TmpValue = 0;
            DravatroSerializer<int>.Read(ao_InputStream, ref l_TmpValue);
            MissionConfig.TYPE l_Type = (MissionConfig.TYPE)l_TmpValue;
            DravatroSerializer<int>.Read(ao_InputStream, ref l_TmpValue);
			
			BaseMission l_Mission = null;
			// A saved id missing from the configuration, or one with a different type, is still
			// read into a throwaway instance. This keeps the stream aligned with the records that
			// follow.
			m_MissionsList.TryGetValue(l_TmpValue, out l_Mission);
			
			if( l_Mission != null && l_Mission.Type == l_Type )
			{
				l_Mission.LoadData( ao_InputStream );
			}
			else
			{
				if( l_Type == MissionConfig.TYPE.QUANTITY_BASED )
				{
					l_Mission = new QuantityBasedMission();
				}
				else if( l_Type == MissionConfig.TYPE.LEVEL_COMPLETION )
				{
					l_Mission = new LevelCompletionMission();
				}
				else
				{
					// Unknown type: the saved data can't be read, so the missions start again from their
					// configuration.
					LoadMissionsConfiguration();
					return;	
				}

				l_Mission.LoadData( ao_InputStream );
				l_Mission = null;
			}
        }
		
		// The tier is stored after all mission records, so it is read last.
		DravatroSerializer<int>.Read(ao_InputStream, ref m_CurrentTier);
    }

    /// <summary>
    /// Unlocks every mission except the last two in the dictionary's enumeration order. For
    /// example, 10 missions unlock 8.
    /// </summary>
    public void UnlockAllMissions()
    {
        int count = 0;
        foreach(BaseMission current in m_MissionsList.Values)
        {
            if(count<m_MissionsList.Count - 2)
                current.CHEATUnlockMission();
                
            count++;
        }
    }

    /// <summary>
    /// Returns the current count of loaded missions from xml
    /// </summary>
    /// <returns></returns>
    public int GetMissionCount()
	{
        return m_MissionsList.Count;
	}

    /// <summary>
    /// Returns a dictionary containing all loaded missions
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, BaseMission> GetAllMissions()
	{
        return m_MissionsList;
    }

    /// <summary>
    /// Returns a mission object instance while trying to get it with the provided string identifier from resource xml or null if is not found
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public BaseMission GetMission(string _id)
    {
        foreach(BaseMission baseMission in m_MissionsList.Values)
        {
            if(baseMission.MissionStringID == _id)
            {
                return baseMission;
            }
        }

        return null;
    }

    /// <summary>
    /// MissionID is also the dictionary key. This does the same lookup by scanning.
    /// </summary>
    public BaseMission GetMissionBySaveID(int _id)
    {
        foreach (BaseMission baseMission in m_MissionsList.Values)
        {
            if (baseMission.MissionID == _id)
            {
                return baseMission;
            }
        }

        return null;
    }

    /// <summary>
    /// Resets all the missions matching specified level (defined on each mission in xml)
    /// </summary>
    /// <param name="i_Level"></param>
    public void Reset(int i_Level)
	{
        if(m_MissionsList != null)
        {
            foreach (BaseMission l_Mission in m_MissionsList.Values)
            {
                if(!l_Mission.Unlocked)
                    l_Mission.Reset(i_Level);
            }
        }
        
    }
    /// <summary>
    /// Resets quantity based mission matching provided item enum and not unlocked yet. To be called from relevant places in game so achievement can pick up the value
    /// </summary>
    /// <param name="i_Item"></param>
    public void Reset(MissionConfig.ITEM i_Item)
    {
        foreach (BaseMission l_Mission in m_MissionsList.Values)
        {
            if (l_Mission.Unlocked == false)
            {
                QuantityBasedMission l_QuantityBasedMission = l_Mission as QuantityBasedMission;
                
                if (l_QuantityBasedMission != null && l_QuantityBasedMission.Item == i_Item)
                {
                    l_Mission.Reset();
                }
            }
        }
    }

    /// <summary>
    /// Resets the mission(s) matching specified type (defined on each mission in xml)
    /// </summary>
    public void Reset(MissionConfig.TYPE i_Type)
	{
		foreach (BaseMission l_Mission in m_MissionsList.Values)
		{
            if (l_Mission.Unlocked == false && l_Mission.Type == i_Type)
            {
                l_Mission.Reset();
			}
		}
	}

    /// <summary>
    /// Resets all missions
    /// </summary>
	public void Reset()
	{
        foreach (BaseMission l_Mission in m_MissionsList.Values)
		{
            if (l_Mission.Unlocked == false)
            {
                l_Mission.Reset();
            }
        }
    }

    /// <summary>
    /// Notify the missions with any struct inherited from BaseMissionStruct. The parameters are interpreted by concrete mission instances
    /// </summary>
    /// <param name="i_Type"></param>
    /// <param name="i_Group"></param>
    /// <param name="i_Struct"></param>
	public void Notify(MissionConfig.TYPE i_Type, MissionConfig.GROUP i_Group, BaseMissionStruct i_Struct)
	{
        foreach (BaseMission l_Mission in m_MissionsList.Values)
		{
            if (l_Mission.Unlocked == false && l_Mission.IsAvailable && l_Mission.Type == i_Type)
            {
                l_Mission.Notify(i_Struct);
            }
		}
	}
	
	/// <summary>
	/// Callback from missions when one gets unlocked, giving rewards
	/// </summary>
	/// <param name="i_Mission"></param>
	public void OnMissionUnlocked(BaseMission i_Mission)
	{
        CurrentUserManager.Instance.AddOrSubtractCoins(i_Mission.Reward);
        NotificationManager.MessageDisplay ConstructNotification = new NotificationManager.MessageDisplay();
        ConstructNotification.m_Type = ApplicationConfig.NOTIFICATION.MissionNotification;
        // Becomes the per-frame slide-out step of MissionNotification.
        ConstructNotification.m_Progression = i_Mission.Progress;
        ConstructNotification.m_Description = i_Mission.EarnedDescription;
        ConstructNotification.m_Reward = i_Mission.Reward.ToString();
        // The slide-in runs from -0.1 in 0.01 steps, so it reaches 0.01 after about 11 frames.
        ConstructNotification.m_TopLimit = 0.01f;
        ConstructNotification.m_BottomLimit = -1;
        ConstructNotification.m_Timer = 5f;
        NotificationManager.Instance.AddNotificationQueue(ConstructNotification);
        FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ui_dr_acheivement);

        QuantityBasedStruct l_QuantityBasedStruct = new QuantityBasedStruct(AchievementConfig.ITEM.COMPLETE_MISSION, 1, 0);
        if (AchievementManager.Instance)
        {
            AchievementManager.Instance.Notify(AchievementConfig.TYPE.QUANTITY_BASED, AchievementConfig.GROUP.NONE, l_QuantityBasedStruct);
        }
    }
    
	// Instance of the MissionManager
	public static MissionManager Instance
	{
		get
		{
			return m_Instance;
		}
	}
	
	public Dictionary<int, BaseMission> MissionList
	{
		get
		{
			return m_MissionsList;
		}
	}
        
   /// <summary>
    /// Property that returns a score value depicting the current missions completion (score based system)
    /// </summary>
    public int Score
    {
        get
        {
            return m_MissionsList.Values.Where(m => m.Unlocked).Sum(m => m.Points);
        }
    }

    /// <summary>
    /// Property that returns a score value depicting the total possible score if all the missions are already unlocked. This also doesn't include secret missions
    /// </summary>
    public int TotalScore
    {
        get
        {
            return m_MissionsList.Values.Where(m => !m.Secret).Sum(m => m.Points);
        }
    }

    /// <summary>
    /// Property that returns a count of currently unlocked missions (none secret) count
    /// </summary>
    public int EarnedCount
    {
        get
        {
            return m_MissionsList.Values.Count(m => m.Unlocked && !m.Secret);
        }
    }

    /// <summary>
    /// Property that returns a count of current total missions available for unlocking. This also doesn't include secret missions.
    /// </summary>
    public int TotalCount
    {
        get
        {
            return m_MissionsList.Values.Count(m => !m.Secret);
        }
    }

	/// <summary>
	/// Initializes the missions from the binary data provided by the data source mission config
	/// </summary>
	void LoadMissionsConfiguration()
	{
		if (m_MissionDataConfig == null)
		{
			return;
		}
				
	    List<BaseMission> l_MissionsList = m_MissionDataConfig.LoadMissionsFromConfigSourceBinary();
		m_MissionsList = new Dictionary<int, BaseMission>();
		
		foreach (BaseMission Mission in l_MissionsList)
		{
			// The description getters give a secret mission's secret text, so the flag is lifted while
			// its own texts are translated.
			bool l_Secret = Mission.Secret;
			Mission.Secret = false;
			Mission.Name = LocalizationManager.Instance.GetString(Mission.Name);
			Mission.Description = LocalizationManager.Instance.GetString(Mission.Description);
			Mission.EarnedDescription = LocalizationManager.Instance.GetString(Mission.EarnedDescription);
			Mission.SecretDescription = LocalizationManager.Instance.GetString(Mission.SecretDescription);
			Mission.Secret = l_Secret;
		   
			m_MissionsList.Add( Mission.MissionID, Mission );
		}
	}
	
    /// <summary>
    /// Init the mission system and the tiers
    /// </summary>
    public void InitMissionSystem()
    {
        if (MissionSystemIsInit())
        {
            RecreateActiveList();
        }
        else
        {
            if (EnoughMissionRemaining())
            {
                ChooseRandomMission(0);
                ChooseRandomMission(1);
                ChooseRandomMission(2);
            }
        }
    }

    /// <summary>
    /// Checks if enough locked missions remain to fill all the active slots
    /// </summary>
    /// <returns></returns>
    private bool EnoughMissionRemaining()
    {
        int count = 0;

        if (m_MissionsList != null)
        {
            foreach (BaseMission current in m_MissionsList.Values)
            {
                if (!current.Unlocked && !current.IsAvailable)
                {
                    count++;
                }
            }
        }

        if (count >= m_NumberOfMissionsAtTheSameTime)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Checks if the active missions are already set up. Otherwise clears the available missions and resets the tier
    /// </summary>
    /// <returns></returns>
    private bool MissionSystemIsInit()
    {
        int count = 0;

        if (m_MissionsList != null)
        {
            foreach (BaseMission current in m_MissionsList.Values)
            {
                if (current.IsAvailable)
                {
                    if (current.Unlocked == false)
                    {
                        count++;
                    }
                }
            }
        }

        if (count == m_NumberOfMissionsAtTheSameTime)
        {
            return true;
        }
        else
        {
            if (m_MissionsList != null)
            {
                foreach (BaseMission current in m_MissionsList.Values)
                {
                    current.IsAvailable = false;
                }
            }

            m_CurrentTier = 1;
            return false;
        }
    }

    /// <summary>
    /// Choose a random mission of the current tier from the pool of still locked missions
    /// </summary>
    /// <param name="i_SlotToChoose"></param>
    private void ChooseRandomMission(int i_SlotToChoose)
    {
        bool newMissionFound = false;
        
        for (int i=0; i<100; i++)
        {
        	// The int overload of Random.Range excludes the upper bound, so ra is a valid index.
        	int ra = UnityEngine.Random.Range(0, m_MissionsList.Count);
            BaseMission mission = m_MissionsList.Values.ElementAt(ra);

            if (!mission.Unlocked && mission.Tier == m_CurrentTier)
            {
                if (mission.IsAvailable == false)
                {
                    newMissionFound = true;
                    mission.IsAvailable = true;
                    mission.Slot = i_SlotToChoose;
                    m_ActiveMissions[i_SlotToChoose] = mission;
                    break;
                }
            }
        }

        if (newMissionFound == false)
        {
            bool LastOnefound = false;
            foreach (BaseMission current in m_MissionsList.Values)
            {
                if (!current.IsAvailable && !current.Unlocked && current.Tier == m_CurrentTier)
                {
                    LastOnefound = true;
                    current.IsAvailable = true;
                    current.Slot = i_SlotToChoose;
                    m_ActiveMissions[i_SlotToChoose] = current;
                    break;
                }
            }

            // When the tier has nothing left, the tier is raised and the pick retried, so the
            // recursion is bounded by m_MaxTier. Past the last tier the slot stays null.
            if (!LastOnefound)
            {
                if (m_CurrentTier >= m_MaxTier)
                {
                    m_ActiveMissions[i_SlotToChoose] = null;
                }
                else
                {
                    m_CurrentTier++;
                    ChooseRandomMission(i_SlotToChoose);
                }

            }
        }
    }

    /// <summary>
    /// Return the name of the mission
    /// </summary>
    /// <param name="i_SlotToChoose"></param>
    /// <returns></returns>
    public string GetMissionDescription(int i_SlotToChoose)
    {
        if (m_ActiveMissions[i_SlotToChoose] != null)
        {
            return m_ActiveMissions[i_SlotToChoose].Name;
        }
        else
        {
            // A null slot means no mission could be chosen for it. The other slot getters then
            // return empty text, true, 0 and false.
            return LocalizationManager.Instance.GetString("id_All_Missions_Complete");
        }
    }

    /// <summary>
    /// Return the progress text of the mission
    /// </summary>
    /// <param name="i_SlotToChoose"></param>
    /// <returns></returns>
    public string GetMissionTextProgress(int i_SlotToChoose)
    {
        if (m_ActiveMissions[i_SlotToChoose] != null)
        {
            return m_ActiveMissions[i_SlotToChoose].TextProgress;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Return the showpogress of the mission (if you see the pg bar, or just text for exemple)
    /// </summary>
    /// <param name="i_SlotToChoose"></param>
    /// <returns></returns>
    public bool GetMissionShowProgress(int i_SlotToChoose)
    {
        if (m_ActiveMissions[i_SlotToChoose] != null)
        {
            return m_ActiveMissions[i_SlotToChoose].ShowProgression;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Return the reward of the mission 
    /// </summary>
    /// <param name="i_SlotToChoose"></param>
    /// <returns></returns>
    public int GetReward(int i_SlotToChoose)
    {
        if (m_ActiveMissions[i_SlotToChoose] != null)
        {
            return m_ActiveMissions[i_SlotToChoose].Reward;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Check to see il the mssion is complete
    /// </summary>
    /// <param name="i_SlotToChoose"></param>
    /// <returns></returns>
    public bool GetMissionComplete(int i_SlotToChoose)
    {
        if (m_ActiveMissions[i_SlotToChoose] != null)
        {
            return m_ActiveMissions[i_SlotToChoose].Unlocked;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Take the mission available and put them in the active list thru thier slot value 
    /// </summary>
    private void RecreateActiveList()
    {
        foreach (BaseMission current in m_MissionsList.Values)
        {
            if (current.IsAvailable)
            {
                if (!current.Unlocked)
                {
                    m_ActiveMissions[current.Slot] = current;
                }
            }
        }
    }

    /// <summary>
    /// Check to see if the item used to unlock a mission is an active mission 
    /// </summary>
    /// <param name="i_Item"></param>
    /// <returns></returns>
    public bool CheckIfMissionAvailable(MissionConfig.ITEM i_Item)
    {
        for (int i = 0; i < m_ActiveMissions.Length; i++)
        {
            BaseMission l_Mission = m_ActiveMissions[i];

            if (l_Mission != null)
            {
                if(l_Mission.Type == MissionConfig.TYPE.QUANTITY_BASED)
                {
                    if (l_Mission.Unlocked == false && l_Mission.IsAvailable)
                    {
                        QuantityBasedMission quantityBasedMission = (QuantityBasedMission)l_Mission;
                        
                        if (quantityBasedMission.Item == i_Item)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// check if there is a new unlocked mission (called in missionlinkwidget to update the progress bar)
    /// </summary>
    /// <param name="_id"></param>
    public void CheckIfMissionNewlyUnlocked(int _id)
    {
        BaseMission mission = m_ActiveMissions[_id];

        if (mission != null)
        {
            if (mission.Unlocked)
            {
                if (CheckIfTierIsCompleted())
                {
                    ChangeTier();
                }

                ChooseRandomMission(mission.Slot);
                mission.IsAvailable = false;
                mission.Slot = -1;
            }
        }
    }

    /// <summary>
    /// Check to see if new mission is unlocked. Called in the missioinlinkwidget
    /// </summary>
    /// <param name="i_Slot"></param>
    /// <returns></returns>
    public bool CheckISpecificfMissionNewlyUnlocked(int i_Slot)
    {
        // The slot must hold a mission. A null slot throws.
        BaseMission mission = m_ActiveMissions[i_Slot];

        return mission.Unlocked;
    }

    /// <summary>
    /// Check to see if the tier is complete
    /// </summary>
    /// <returns></returns>
    private bool CheckIfTierIsCompleted()
    {
        bool TierIsCompleted = true;

        foreach (BaseMission current in m_MissionsList.Values)
        {
            if (!current.IsAvailable)
            {
                if (!current.Unlocked)
                {
                    if (current.Tier == m_CurrentTier)
                    {
                        TierIsCompleted = false;
                    }
                }
            }
        }

        return TierIsCompleted;
    }

    /// <summary>
    /// Go to the next tier
    /// </summary>
    private void ChangeTier()
    {
        m_CurrentTier++;
    }
}
