/*
 * Holds application-wide constants: enums naming metrics, game states, layers, scenes, screens,
 * popups, enemies, messages and level sequences, plus service constants and save versions. It also
 * defines ApplicationData, a serializable build record. ApplicationData is written and read
 * through ISerializable under fixed string keys. LoadBuildbotConfig reads that record from a
 * binary resource, lets only that one type be deserialized, and falls back to default values when
 * the resource is absent or unreadable.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/////////////////////////////////////////////////////////////
/// 
/// Static classes for belong different config of the app.
/// This file is not self-contain. This configuration resume 
/// much more detail defined in others class type
/// Should NOT be modified. Some modification by game designer
/// is possible to change stat balancing depending on games
/// 
/////////////////////////////////////////////////////////////
public class ApplicationConfig
{
    public enum METRICNAMES
    {
		METRIC_PROVIDERINFO,
        METRIC_DEVICEINFO,
        METRIC_PLAYSESSION,
		METRIC_GAMESTART,		
		METRIC_DAILYACTIVEUSER, 	
		METRIC_MONTHLYACTIVEUSER,	
		METRIC_DAILYRETURNINGUSER,
		METRIC_CODEENTRY,
		METRIC_SHOPENTRY,
		METRIC_SHOPPURCHASE,
        /// <summary>
        /// Count follows the last metric, so it equals the number of metrics (10) and can size
        /// arrays indexed by METRICNAMES.
        /// </summary>
        Count,
    };


    public enum GAMESTATE
    {
        InMainMenu,
        InGame,
        Count
    }
    public enum LAYER
    {
      	Popup,
		PopupCollision,
		Hud,
		Notification,
		NoCamera,
		DebugCam,
		None,
	}
    public enum NOTIFICATION
    {
		AchievementNotification,
		MissionNotification,
		None,
    }
    public enum TRANSITION
    {
		FadeTransition,
		FadeWhiteTransition,
    }
    public enum SCENE
    {
		ApplicationLauncher,
		UIMainScreen,
		testRensaRel,
		QualityTest,
		/// <summary>
		/// None is -1, so it cannot collide with the zero-based scene entries.
		/// </summary>
		None = -1,
    }
        public enum SCREEN
    {
		SplashScreenGaldavo,
		SplashScreenClient,
		LoadingScreen,
		MainMenuScreen,
		CreditScreen,
		/// <summary>
		/// The explicit 7 leaves values 5 and 6 unused; the later members count on from it, so
		/// LevelScreen is 8 and None is 14.
		/// </summary>
		ShopScreen = 7,
		LevelScreen,
		AchievementsScreen,
		CustomisationScreen,
		BackgroundScreen,
		OptionsScreen,
		HelpScreen,
		None,
    }
    public enum POPUP
    {
		ConfirmPopup,
		QuitPopup,
		CheatPopup,
		ProgressPopup,		
		ShopPopup,
		LoadingPopup,
		ShopFailPopup,
		ShopCancelPopup,
		ShopSuccessPopup,
		MessagePopup,
		OptionsPopup,
		PausePopup,
		/// <summary>
		/// Value 12 is skipped: PausePopup is 11, and the members from here count up from 13.
		/// </summary>
		WaitPopup = 13,
		OneButtonPopup,
		HelpPopup,
		TwoButtonPopup,
		ThreeButtonPopup,
		RewardPopup,
		CodePopup,
		StartPopup,
		LevelPopup,
		BombTutorialPopup,
		CoinsTutorialPopup,
		DragonTutorialPopup,
		MeeleeTutorialPopup,
		PowerUpTutorialPopup,
		UpgradePopup,
		None,
    }
	public enum ENEMY
	{
		/// <summary>
		/// With None at -1 the real kinds start at 0, so COUNT is 3, the number of enemy kinds.
		/// </summary>
		None = -1,
		MeleeSolider,
		RangeSolider,
		Bomb,
		COUNT
	}
	public enum MESSAGE
	{
		UnlockScreen,
		ChangeScreen,
		StartTransitionIn,
		StartTransitionOut,
		StartButtonOut,
		None
	}
	public enum HitType
	{
		/// <summary>
		/// With None at -1, DragonCharge is 0 and COUNT is 1.
		/// </summary>
		None = -1,
		DragonCharge,
		COUNT
	}
	public enum LIGHTMAP_AMBIANCE
	{
		Dawn, 
		Sunshine,
		EroticoVintage
	}
	public enum LEVELSEQUENCE
	{
		/// <summary>
		/// Values are set by hand, and COUNT takes the value after Level_1050, which is 1051, so it
		/// is not the number of members.
		/// </summary>
		None = -1,
		Level_Start = 1,
		Level_Test = 2,
		Level_End = 90,
		Level_110 = 110,
		Level_120 = 120,
		Level_130 = 130,
		Level_140 = 140,
		Level_150 = 150,
		Level_210 = 210,
		Level_220 = 220,
		Level_230 = 230,
		Level_240 = 240,
		Level_250 = 250,
		Level_310 = 310,
		Level_320 = 320,
		Level_330 = 330,
		Level_340 = 340,
		Level_350 = 350,
		Level_410 = 410,
		Level_420 = 420,
		Level_430 = 430,
		Level_440 = 440,
		Level_450 = 450,
		Level_510 = 510,
		Level_520 = 520,
		Level_530 = 530,
		Level_540 = 540,
		Level_550 = 550,
		Level_610 = 610,
		Level_620 = 620,
		Level_630 = 630,
		Level_640 = 640,
		Level_650 = 650,
		Level_710 = 710,
		Level_720 = 720,
		Level_730 = 730,
		Level_740 = 740,
		Level_750 = 750,
		Level_810 = 810,
		Level_820 = 820,
		Level_830 = 830,
		Level_840 = 840,
		Level_850 = 850,
		Level_910 = 910,
		Level_920 = 920,
		Level_930 = 930,
		Level_940 = 940,
		Level_950 = 950,
		Level_1010 = 1010,
		Level_1020 = 1020,
		Level_1030 = 1030,
		Level_1040 = 1040,
		Level_1050 = 1050,
		COUNT,
	}

	public const string m_FacebookAppID = "YOUR_FACEBOOK_APP_ID";
    public const string m_FacebookSecretID = "YOUR_FACEBOOK_APP_SECRET";
    public const string m_TwitterConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
    public const string m_TwitterConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
    
    public const int m_VersionConfigStat = 10;  //change each times the stat config is modified to update save
    public const int m_VersionUserSaveGame = 4;  //change each times the save class is modified 

    /// <summary>
    /// Build record whose constructor and GetObjectData use the same five keys; renaming a key on
    /// one side stops existing config data from being read, because GetString finds no value under
    /// the new name.
    /// </summary>
    [System.Serializable]
    public class ApplicationData: ISerializable
    {
        public bool m_FinalBuild = false;
        public string m_BundleName = string.Empty;
        public string m_OsType = string.Empty;
        public string m_BuildVersion = string.Empty;
        public string m_BillingPublicKey = string.Empty;

        public ApplicationData( string i_BundleName , string i_OsType )
        {
            m_BundleName = i_BundleName;
            m_OsType = i_OsType;
            m_FinalBuild = false;
            // Version used until a config resource supplies one.
            m_BuildVersion = "0.000000";
            m_BillingPublicKey = string.Empty;
        }

        /// <summary>
        /// Deserialization constructor called by the formatter; each field is read back under the
        /// key GetObjectData wrote it with.
        /// </summary>
        public ApplicationData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");
            m_BundleName = info.GetString("bundlename");
            m_OsType = info.GetString("ostype");
            m_BuildVersion = info.GetString("version");
            m_FinalBuild = info.GetBoolean("finalbuild");
            m_BillingPublicKey = (string)info.GetValue("billingpublickey", typeof(string));
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");
            info.AddValue("bundlename", m_BundleName);
            info.AddValue("ostype", m_OsType);
            info.AddValue("version", m_BuildVersion);
            info.AddValue("finalbuild", m_FinalBuild);
            info.AddValue("billingpublickey", m_BillingPublicKey);
        }

        public static ApplicationConfig.ApplicationData LoadBuildbotConfig()
        {
            // Starts from default bundle and OS values. These are returned unchanged when the
            // resource is missing, has no bytes or fails to deserialize.
            ApplicationConfig.ApplicationData data = new ApplicationConfig.ApplicationData("com.nordatia", "ios");
            TextAsset config = Resources.Load("BuildBot/config") as TextAsset;
            BinaryFormatter bf = new BinaryFormatter();
            // The binder limits deserialization to ApplicationData; any other type in the stream
            // raises a SerializationException, which the empty catch below absorbs.
            bf.Binder = new ApplicationDataBinder();
            if (config != null && config.bytes != null)
            {
                MemoryStream stream = new MemoryStream(config.bytes);
                try
                {
                    // A failure leaves data at the defaults built above; the finally block closes
                    // the stream either way.
                    data = (ApplicationConfig.ApplicationData)bf.Deserialize(stream);
                }
                catch
                {
                }
                finally
                {
                    stream.Close();
                }
            }
            return data;
        }

        // only the build config type may be read back
        private sealed class ApplicationDataBinder : SerializationBinder
        {
            public override System.Type BindToType(string assemblyName, string typeName)
            {
                // Types are matched by full name only; the assembly name is not checked.
                if (typeName == typeof(ApplicationConfig.ApplicationData).FullName)
                    return typeof(ApplicationConfig.ApplicationData);
                throw new SerializationException("Unexpected type in build config: " + typeName);
            }
        }
    }

    public static string m_Coin = "[#ffffff]☺[#]";  //special character for special coin

    public static string m_CODE_RockDragon = "hbSBSz5p";
    public static string m_CODE_FireDragon = "ipgDWn6Q";
    public static string m_CODE_IceDragon  = "qzBg9No2";
    public static string m_CODE_StormDragon = "hUMwRSp6";
};
