/*
 * Keeps the current player's profile in one persistent MonoBehaviour singleton: identity, coin and
 * distance totals, the highest level reached, the chosen hero's stats, the owned parts and the
 * hero and dragon models. In Start the manager registers three load/save/reset triples with
 * ProfileManager (global file, user file, inventory file) and then asks it to load every file.
 * When the inventory is reset, it reads item names and paths from a Resources asset and loads each
 * item asynchronously. When the last item arrives, it rebuilds the upgradable slots, selects the
 * Fire hero and equips the base sword. Buying, equipping and coin changes update the slots and
 * fire static events that UI code can subscribe to. The hero and dragon models are loaded once as
 * prefabs, parented under this object and reused on later requests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using DravatroSerialization;
using DravatroExtensionMethods;

/// <summary>
/// This class represent all the information about the current user.
/// </summary>
public class CurrentUserManager : MonoBehaviour
{
    /// <summary>
    /// Version number plus two parallel lists, where index i in m_ItemNames and index i in
    /// m_ItemPaths describe the same item; it is read from a bundled asset to seed the inventory.
    /// </summary>
    [System.Serializable]
    public class InventoryData : DravatroSerialization.IDravatroSerializable
    {
        public InventoryData()
        {
            m_ItemNames = new List<string>();
            m_ItemPaths = new List<string>();
        }

        /// <summary>
        /// Copy constructor: it builds new lists, so adding to or removing from the copy does not
        /// change the source's lists.
        /// </summary>
        public InventoryData(InventoryData i_Inventory)
        {
            m_ItemNames = new List<string>(i_Inventory.m_ItemNames);
            m_ItemPaths = new List<string>(i_Inventory.m_ItemPaths);
        }

        /// <summary>
        /// Stores the given list references as they are, so later changes to those lists are seen
        /// through this instance.
        /// </summary>
        public InventoryData(List<string> i_Names, List<string> i_Paths)
        {
            m_ItemNames = i_Names;
            m_ItemPaths = i_Paths;
        }

        public int m_Version;
        public List<string> m_ItemNames;
        public List<string> m_ItemPaths;

        #region IDravatroSerializable implementation

        /// <summary>
        /// Field order here (version, names, paths) is the format ReadBinary expects; change both
        /// together.
        /// </summary>
        public virtual void WriteBinary(BinaryWriter aOutput)
        {
            DravatroSerializer<int>.Write(aOutput, m_Version);
            DravatroSerializer<List<string>, string>.Write(aOutput, m_ItemNames);
            DravatroSerializer<List<string>, string>.Write(aOutput, m_ItemPaths);
        }

        public virtual DravatroSerialization.IDravatroSerializable ReadBinary(BinaryReader aInput)
        {
            // The version is read first and decides the rest: the two lists are read only for
            // version 0 or below. For any higher version the lists keep whatever they held, which
            // is two empty lists on a default-constructed instance.
            DravatroSerializer<int>.Read(aInput, ref m_Version);
            if (m_Version <= 0)
            {
                DravatroSerializer<List<string>, string>.Read(aInput, ref m_ItemNames);
                DravatroSerializer<List<string>, string>.Read(aInput, ref m_ItemPaths);
            }

            return this;
        }

        #endregion

        /// <summary>
        /// Resources.Load takes a path relative to a Resources folder with no leading segment, so
        /// "/Resources/" is removed from the constant; "/Resources/Info/Inventory" becomes
        /// "Info/Inventory". If no such TextAsset exists, the default instance with empty lists is
        /// returned.
        /// </summary>
        public static InventoryData ReadIventory()
        {
            InventoryData info = new InventoryData();

            TextAsset textAssetInfo =
                Resources.Load(m_PathInvetoryData.Replace("/Resources/", string.Empty), typeof(TextAsset)) as TextAsset;

            if (textAssetInfo != null)
            {
                using (var memStream = new MemoryStream(textAssetInfo.bytes))
                using (BinaryReader reader = new BinaryReader(memStream))
                {
                    info.ReadBinary(reader);
                }
            }

            return info;
        }

        /// <summary>
        /// File.Create creates or overwrites the file at i_Path; the writer is disposed at the end
        /// of the using block, which flushes and closes the file.
        /// </summary>
        public static void Write(InventoryData i_Info, string i_Path)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(i_Path)))
            {
                i_Info.WriteBinary(writer);
            }
        }
    }
        /// <summary>
        /// Fields below are written by SaveGame / SaveGameGlobal and read back in the same order by
        /// the matching Load methods.
        /// </summary>
        private string m_UserName;
        private string m_SessionId;
        private ulong m_UserId;
        private ulong m_RowVersion;
        private float m_HighScore;
        private float m_TotalMeter;
        private ulong m_TotalCoinsEarned;
        private ulong m_CurrentCoins;
        private ulong m_TotalCoinsSpent;
	    /// <summary>
	    /// Hero stat assets indexed by the integer value of GlobalStat.NATION, so the array order
	    /// must follow that enum.
	    /// </summary>
	    public TextAsset[] m_RefCurrentHero;

            /// <summary>
            /// Public so the nested InventoryData can reach it through the enclosing class;
            /// ReadIventory strips the "/Resources/" part before loading.
            /// </summary>
            public const string m_PathInvetoryData = "/Resources/Info/Inventory";
        /// <summary>
        /// Path and prefab name passed to Data.Load for the hero model; the dragon uses the same
        /// folder with another prefab name.
        /// </summary>
        private const string m_PathPrefabHero = "Character";
        private const string m_NamePrefabHero = "PlayerHeros";
        private const string m_PathPrefabDragon = "Character";
        private const string m_NamePrefabDragon = "PlayerDragon";
        /// <summary>
        /// Instantiated hero model; it also serves as the "already loaded" marker in GetObjectHero.
        /// </summary>
        protected GameObject m_MeshGameObject;
        protected GameObject m_MeshDragon;
        private HeroCustom m_ScriptHeroObject;
        private HeroCustom m_ScriptDragonObject;
        /// <summary>
        /// Path and name of the base sword asset, loaded and equipped at the end of
        /// ResetUpgradableItems.
        /// </summary>
        public string m_PathBaseSword = string.Empty;
        public string m_NameBaseSword = string.Empty;

        /// <summary>
        /// Slots grouping part items by type and nation; rebuilt by ResetUpgradableItems and
        /// replaced from the save in LoadGameInventory.
        /// </summary>
        [HideInInspector]
        public List<UpgradableItem> m_UpgradableItems;
        
    //Event
        public static event Callback<int> CallbackCurrentCoins;
        /// <summary>
        /// Static events, so subscribers stay attached to the class rather than to one instance;
        /// each raise site checks for null first.
        /// </summary>
        public static event Callback CallbackEndGetCharacters;
        public static event Callback CallbackEndGetCharactersHero;
        public static event Callback CallbackUnlockNation;
        public static event Callback CallbackStatsChange;
        /// <summary>
        /// Only one pending hero callback and one pending dragon callback are kept; each new
        /// request overwrites the previous one.
        /// </summary>
        private Callback<GameObject> m_CallbackEndMeshHero;
        private Callback<GameObject> m_CallbackEndMeshDragon;

        private string m_Hashkey = string.Empty;
        
        /// <summary>
        /// -1 means no level reached yet; ReachLevel only ever raises it.
        /// </summary>
        private int m_MaxLevelReached = -1;

    #region Acces

        /// <summary>
        /// Set in Awake, so it is null for code that runs before this component wakes.
        /// </summary>
        public static CurrentUserManager Instance
        {
            get { return m_Instance; }
        }
        public string UserName
        {
            get
            {
                return m_UserName;
            }

            set
            {
                this.m_UserName = value;
            }
        }

        public ulong UserId
        {
            get
            {
                return this.m_UserId;
            }

            set
            {
                this.m_UserId = value;
            }
        }

        public string SessionId
        {
            get
            {
                return this.m_SessionId;
            }

            set
            {
                this.m_SessionId = value;
            }
        }

        public ulong RowVersion
        {
            get
            {
                return this.m_RowVersion;
            }

            set
            {
                this.m_RowVersion = value;
            }
        }

        public string Hashkey
        {
            get
            {
                return this.m_Hashkey;
            }

            set
            {
                this.m_Hashkey = value;
            }
        }

        public ulong TotalCoinsEarned
        {
            get
            {
                return this.m_TotalCoinsEarned;
            }

            set
            {
                this.m_TotalCoinsEarned = value;
            }
        }

        public ulong TotalCoinsSpent
        {
            get
            {
                return this.m_TotalCoinsSpent;
            }

            set
            {
                this.m_TotalCoinsSpent = value;
            }
        }

        public float TotalMeter
        {
            get
            {
                return this.m_TotalMeter;
            }

            set
            {
                this.m_TotalMeter = value;
            }
        }

        public float HighScore
        {
            get
            {
                return this.m_HighScore;
            }

            set
            {
                this.m_HighScore = value;
            }
        }

        public ulong CurrentCoins
        {
            get
            {
                return this.m_CurrentCoins;
            }

            set
            {
                this.m_CurrentCoins = value;
            }
        }

        /// <summary>
        /// Works on the unsigned coin count using the absolute value of i_value: with CurrentCoins
        /// at 100 and i_value -30, the balance becomes 70. Only negative values report a
        /// SPEND_COINS mission step (30 here). The coin event receives the balance cast to int.
        /// TotalCoinsSpent is not changed here; BuyItem adds to it separately.
        /// </summary>
        public ulong AddOrSubtractCoins(int i_value)
        {
            if (i_value >= 0)
            {
                CurrentCoins += ((ulong) Mathf.Abs(i_value));
            }
            else
            {
                CurrentCoins -= ((ulong)Mathf.Abs(i_value));

                QuantityBasedMissionStruct quantityMissionSt = new QuantityBasedMissionStruct(MissionConfig.ITEM.SPEND_COINS, Mathf.Abs(i_value), 0);
                MissionManager.Instance.Notify(MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GROUP.GLOBAL, quantityMissionSt);
                
            }
            if (CallbackCurrentCoins != null)
            {
                CallbackCurrentCoins((int)CurrentCoins);
            }
            return CurrentCoins;
        }

        
        /// <summary>
        /// The high score changes only when the new distance is strictly greater, but the total
        /// always grows. With a high score of 120 and _meter 150, the method returns true, the high
        /// score becomes 150 and TotalMeter grows by 150. A second run of 150 returns false and
        /// adds another 150.
        /// </summary>
        public bool CompleteLevel(float _meter)
        {
            bool isNewHighScore=false;

            if (m_HighScore < _meter)
            {
                m_HighScore = _meter;
                isNewHighScore = true;

            }

            m_TotalMeter += _meter;

            return isNewHighScore;
        }
        #endregion

        #region Player

        /// <summary>
        /// Null until ChangeHeroInfo or LoadGame sets it. The mesh methods below read its paths, so
        /// one of those must run first.
        /// </summary>
        public InfoStatPlayer CurrentHero
        {
            get
            {
                return m_CurrentHero;
            }
        }

        public HeroCustom HeroScript
        {
            get
            {
                return this.m_ScriptHeroObject;
            }
        }

        #endregion

        #region Player

        public GameObject PlayerDragon
        {
            get
            {
                return this.m_MeshDragon;
            }
        }

            public GameObject PlayerHero
        {

            get
            {
                return this.m_MeshGameObject;
            }

        }

        #endregion

        #region Inventory

            public List<PartItem> Inventory
            {
                get
                {
                    return m_Inventory;
                }
            }

        #endregion
    
    #region Current Hero Config
        /// <summary>
        /// Filled asynchronously by OnItemLoaded; m_CountInventory holds the number of items
        /// expected.
        /// </summary>
        private InfoStatPlayer m_CurrentHero;
        private List<PartItem> m_Inventory;
        /// <summary>
        /// Shared by all three Load methods, so it holds the version of whichever file was loaded
        /// last.
        /// </summary>
        private int m_VersionSaveGame;
        private int m_CountInventory;
        private int m_CountUpgradable;
    #endregion
   
        private static CurrentUserManager m_Instance = null;

        /// <summary>
        /// Keeps the first instance and destroys the whole GameObject of any later one. The return
        /// keeps the duplicate from touching the singleton's state.
        /// </summary>
        private void Awake()
        {
            if (m_Instance != null)
            {
                Destroy(this.gameObject);
                return;
            }
            else
            {
                m_Instance = this;
                m_UserName = string.Empty;
                m_SessionId = string.Empty;
            }
        }

        // Use this for initialization
        void Start()
        {
            // Registration must come before LoadAllFiles so that the load calls this instance's
            // Load methods. The lists are created before loading because LoadGameInventory clears
            // m_UpgradableItems instead of allocating it.
            Register();

            m_Inventory = new List<PartItem>();
            m_UpgradableItems = new List<UpgradableItem>();

            ProfileManager.Instance.LoadAllFiles();
        }

        #region Inventory EM

            /// <summary>
            /// Clears the flag on whichever item of the same type is currently equipped, in any
            /// nation's slot. It then sets the flag on the stored instance that GetItem finds for
            /// i_Item, not on i_Item itself. This keeps at most one equipped item per type, as long
            /// as GetCurrentEquip finds the existing one.
            /// </summary>
            public void Equip(PartItem i_Item)
            {
                if (GetCurrentEquip(i_Item.m_TypeItem) != null)
                    GetCurrentEquip(i_Item.m_TypeItem).m_InfoStat.Equiped = false;

                GetItem(i_Item).m_InfoStat.Equiped = true;

                if (CallbackStatsChange != null)
                {
                    CallbackStatsChange();
                }

            }

        #endregion

        #region Callback

            /// <summary>
            /// Sets the name locally and then switches ProfileManager to the profile with that
            /// name.
            /// </summary>
            public void SelectUser(string i_Name)
            {
                m_UserName = i_Name;
                ProfileManager.Instance.SelectProfile(i_Name);
            }

            /// <summary>
            /// Replaces the current hero's stats with those parsed from the nation's asset and
            /// tells listeners that the stats changed.
            /// </summary>
            public void ChangeHeroInfo(GlobalStat.NATION i_Nation)
            {
                m_CurrentHero = SelectHeroInfo(i_Nation);

                if (CallbackStatsChange != null)
                {
                    CallbackStatsChange();
                }
            }

            public InfoStatPlayer SelectHeroInfo(GlobalStat.NATION i_Nation)
            {
                // The nation's enum value is used directly as the array index; a value outside the
                // array's bounds throws.
                return InfoStatPlayer.ReadStats(m_RefCurrentHero[(int)i_Nation]);
            }

            /// <summary>
            /// Starts loading or refreshing both models as a side effect, then returns only the
            /// asset's name for display.
            /// </summary>
            public string SelectHeroDisplay(GlobalStat.NATION i_Nation)
            {
                GetCharacterComponent();

                return m_RefCurrentHero[(int)i_Nation].name;
            }
        
        #endregion

        #region Data Management

            /// <summary>
            /// Each registration ties one file to this manager's load, save and reset methods under
            /// the same ManagerId; UnRegister must remove the same three pairs.
            /// </summary>
            public void Register()
            {
                ProfileManager.Instance.Register(new RegisteredGameData(ProfileManager.ManagerId.CurrentUser, LoadGameGlobal, SaveGameGlobal, ResetDataGlobal), ProfileManager.GlobalFiles.GlobalFile);
                ProfileManager.Instance.Register(new RegisteredGameData(ProfileManager.ManagerId.CurrentUser, LoadGame, SaveGame, ResetData), ProfileManager.UserFiles.UserFile);
                ProfileManager.Instance.Register(new RegisteredGameData(ProfileManager.ManagerId.CurrentUser, LoadGameInventory, SaveGameInventory, ResetDataInventory), ProfileManager.UserFiles.Inventory);
            }

            public void UnRegister()
            {
                ProfileManager.Instance.Unregister(ProfileManager.ManagerId.CurrentUser, ProfileManager.GlobalFiles.GlobalFile);
                ProfileManager.Instance.Unregister(ProfileManager.ManagerId.CurrentUser, ProfileManager.UserFiles.UserFile);
                ProfileManager.Instance.Unregister(ProfileManager.ManagerId.CurrentUser, ProfileManager.UserFiles.Inventory);
            }

            /// <summary>
            /// Resets the progress counters only; the session id, row version, user id and current
            /// hero keep their values.
            /// </summary>
            public void ResetData()
            {
                m_HighScore = 0;
                m_TotalMeter = 0;
                m_CurrentCoins = 0;
                m_TotalCoinsEarned = 0;
                m_TotalCoinsSpent = 0;
                m_MaxLevelReached = -1;
            }

            /// <summary>
            /// Callback for the base sword load: parses the asset as a PartItem and equips it. A
            /// null asset is ignored.
            /// </summary>
            void SetBaseItem(string i_Id, UnityEngine.Object i_Object)
            {
                if (i_Object != null)
                {
                    PartItem item = PartItem.ReadStats(i_Object as TextAsset);
                    Equip(item);
                }
            }

            /// <summary>
            /// The write order must match LoadGame exactly, because the stream carries no field
            /// tags. The current save version is written first so that older files can be told
            /// apart.
            /// </summary>
            public void SaveGame(BinaryWriter ao_OutputStream)
            {
                DravatroSerialization.DravatroSerializer<int>.Write(ao_OutputStream, ApplicationConfig.m_VersionUserSaveGame);

                DravatroSerialization.DravatroSerializer<string>.Write(ao_OutputStream, m_SessionId);
                DravatroSerialization.DravatroSerializer<UInt64>.Write(ao_OutputStream, m_RowVersion);
                DravatroSerialization.DravatroSerializer<UInt64>.Write(ao_OutputStream, m_UserId);
                DravatroSerialization.DravatroSerializer<float>.Write(ao_OutputStream, m_TotalMeter);
                DravatroSerialization.DravatroSerializer<float>.Write(ao_OutputStream, m_HighScore);
                DravatroSerialization.DravatroSerializer<UInt64>.Write(ao_OutputStream, m_TotalCoinsEarned);
                DravatroSerialization.DravatroSerializer<UInt64>.Write(ao_OutputStream, m_TotalCoinsSpent);
                DravatroSerialization.DravatroSerializer<UInt64>.Write(ao_OutputStream, m_CurrentCoins);
                DravatroSerialization.DravatroSerializer<int>.Write(ao_OutputStream, m_MaxLevelReached); 

                DravatroSerialization.DravatroSerializerClass<InfoStatPlayer>.Write(ao_OutputStream, m_CurrentHero);  
            }

            public void LoadGame(BinaryReader ao_InputStream)
            {
                DravatroSerialization.DravatroSerializer<int>.Read(ao_InputStream, ref m_VersionSaveGame);

                // Files older than version 3 are not parsed; the counters are reset instead and
                // the rest of the stream is left unread.
                if (m_VersionSaveGame >= 3)
                {
                    DravatroSerialization.DravatroSerializer<string>.Read(ao_InputStream, ref m_SessionId);
                    DravatroSerialization.DravatroSerializer<UInt64>.Read(ao_InputStream, ref m_RowVersion);
                    DravatroSerialization.DravatroSerializer<UInt64>.Read(ao_InputStream, ref m_UserId);
                    DravatroSerialization.DravatroSerializer<float>.Read(ao_InputStream, ref m_TotalMeter);
                    DravatroSerialization.DravatroSerializer<float>.Read(ao_InputStream, ref m_HighScore);
                    DravatroSerialization.DravatroSerializer<UInt64>.Read(ao_InputStream, ref m_TotalCoinsEarned);
                    DravatroSerialization.DravatroSerializer<UInt64>.Read(ao_InputStream, ref m_TotalCoinsSpent);
                    DravatroSerialization.DravatroSerializer<UInt64>.Read(ao_InputStream, ref m_CurrentCoins);
                    DravatroSerialization.DravatroSerializer<int>.Read(ao_InputStream, ref m_MaxLevelReached);

                    DravatroSerialization.DravatroSerializerClass<InfoStatPlayer>.Read(ao_InputStream, ref m_CurrentHero);
                }
                else
                {
                    ResetData();
                }

            }

            
            /// <summary>
            /// Re-initialize the data
            /// </summary>
            public void ResetDataGlobal()
            {

            }

            /// <summary>
            /// Save the game data
            /// </summary>
            /// <param name="ao_OutputStream">Destination stream</param>
            public void SaveGameGlobal(BinaryWriter ao_OutputStream)
            {
                // The version is written here too, but LoadGameGlobal reads the user name whatever
                // version it finds.
                DravatroSerialization.DravatroSerializer<int>.Write(ao_OutputStream, ApplicationConfig.m_VersionUserSaveGame);  

                //Write info
                DravatroSerialization.DravatroSerializer<string>.Write(ao_OutputStream, m_UserName);
                
            }

            /// <summary>
            /// Load the game data
            /// </summary>
            /// <param name="ao_InputStream">Source stream</param>
            public void LoadGameGlobal(BinaryReader ao_InputStream)
            {

                // Reads the version and the user name in the order SaveGameGlobal wrote them.
                DravatroSerialization.DravatroSerializer<int>.Read(ao_InputStream, ref m_VersionSaveGame);
 
                DravatroSerialization.DravatroSerializer<string>.Read(ao_InputStream, ref m_UserName);
           
            }

        #region Inventory

            /// <summary>
            /// Re-initialize the data
            /// </summary>
            public void ResetDataInventory()
            {
                // Rebuilds the inventory from the bundled list instead of from the save. Each item
                // is requested through Data.Load, and OnItemLoaded counts the arrivals. With an
                // empty list no load is issued, so the upgradable slots are not rebuilt from here.
                InventoryData data = InventoryData.ReadIventory();
                m_Inventory = new List<PartItem>();

                // The expected count must be set before any load callback can compare against it.
                m_CountInventory = data.m_ItemNames.Count;
                for (int i = 0; i < data.m_ItemNames.Count; ++i)
                {
                    Data.Load(data.m_ItemPaths[i], data.m_ItemNames[i], typeof(TextAsset), OnItemLoaded);                
                }

                
            }

            /// <summary>
            /// Null results are not added, so the inventory only reaches m_CountInventory when
            /// every item has loaded. ResetUpgradableItems then runs once, on the arrival that
            /// makes the counts equal. For example, with 5 names, the fifth successful load
            /// triggers it.
            /// </summary>
            private void OnItemLoaded(string i_Id, UnityEngine.Object i_Object)
            {
                if (i_Object != null)
                {
                    m_Inventory.Add(PartItem.ReadStats(i_Object as TextAsset));
                    if (m_Inventory.Count == m_CountInventory)
                    {
                        ResetUpgradableItems();
                    }
                }
            }

            /// <summary>
            /// Builds 13 fixed slots: one Weapon slot with nation None, plus Weapon, Shield and
            /// Flag slots for each of Fire, Ice, Storm and Rock. The None slot is the only one
            /// created with false as the third argument. Loaded items are then sorted into these
            /// slots, the Fire hero is selected and the base sword is loaded and equipped.
            /// </summary>
            private void ResetUpgradableItems()
            {
                m_UpgradableItems = new List<UpgradableItem>();
                #region Temporaire

                m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.None, false));
                m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Fire, true));
                m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Ice, true));
                m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Storm, true));
                m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Rock, true));

                m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Shield, GlobalStat.NATION.Fire, true));
                m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Shield, GlobalStat.NATION.Ice, true));
                m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Shield, GlobalStat.NATION.Storm, true));
                m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Shield, GlobalStat.NATION.Rock, true));

                m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Flag, GlobalStat.NATION.Fire, true));
                m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Flag, GlobalStat.NATION.Ice, true));
                m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Flag, GlobalStat.NATION.Storm, true));
                m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Flag, GlobalStat.NATION.Rock, true));
                #endregion

                #region InventoryCreation

                // An item whose type and nation match no slot, for example a Shield with nation
                // None, is not placed anywhere.
                foreach (PartItem item in m_Inventory)
                {
                    AddItemInUpgradable(item);
                }

                #endregion
                foreach (UpgradableItem item in m_UpgradableItems)
                {
                    item.ToString();
                }

                // Must come after the slots exist, because the mesh methods and Equip read
                // m_CurrentHero and the slots.
                ChangeHeroInfo(GlobalStat.NATION.Fire);

                // Loaded last so that Equip in SetBaseItem finds the filled slots through GetItem.
                Data.Load(m_PathBaseSword, m_NameBaseSword, typeof(TextAsset), SetBaseItem);
            }

            /// <summary>
            /// Puts the item into the first slot with the same nation and type; the break stops a
            /// second match from also receiving it.
            /// </summary>
            private void AddItemInUpgradable(PartItem _item)
            {
                for (int i = 0; i < m_UpgradableItems.Count; ++i)
                {
                    if (m_UpgradableItems[i].m_Nation == _item.m_InfoStat.Nation && m_UpgradableItems[i].m_TypeItem == _item.m_TypeItem)
                    {
                        m_UpgradableItems[i].AddItem(_item);
                        break;
                    }
                }
            }
            /// <summary>
            /// Save the game data
            /// </summary>
            /// <param name="ao_OutputStream">Destination stream</param>
            public void SaveGameInventory(BinaryWriter ao_OutputStream)
            {
                // Layout: version, slot count, then each slot's own binary data, in list order.
                DravatroSerialization.DravatroSerializer<int>.Write(ao_OutputStream, ApplicationConfig.m_VersionUserSaveGame);


                m_CountUpgradable = m_UpgradableItems.Count;
                //UpgradableItemSave
                DravatroSerialization.DravatroSerializer<int>.Write(ao_OutputStream, m_CountUpgradable);

                for (int i = 0; i < m_CountUpgradable; ++i)
                {
                    m_UpgradableItems[i].WriteBinary(ao_OutputStream);
                }

            }

            /// <summary>
            /// Load the game data
            /// </summary>
            /// <param name="ao_InputStream">Source stream</param>
            public void LoadGameInventory(BinaryReader ao_InputStream)
            {

                DravatroSerialization.DravatroSerializer<int>.Read(ao_InputStream, ref m_VersionSaveGame);
              
                // Before version 4 the stream holds no slot data, and the slots built by
                // ResetDataInventory are kept.
                if (m_VersionSaveGame >= 4)
                {

                    DravatroSerialization.DravatroSerializer<int>.Read(ao_InputStream, ref m_CountUpgradable);
                    // The current slots are cleared and rebuilt from the stream, so the saved
                    // slots fully replace them.
                    m_UpgradableItems.Clear();

                    UpgradableItem item = null;
                    for (int i = 0; i < m_CountUpgradable; ++i)
                    {
                        // Each slot is added before it is read, so the index i points at the new
                        // instance.
                        item = new UpgradableItem();
                        m_UpgradableItems.Add(item);
                        m_UpgradableItems[i].ReadBinary(ao_InputStream);
                    }


                }
            }

        #endregion

        #region CharacterDragon
 
            /// <summary>
            /// Loads or refreshes the dragon first, then the hero; neither call passes a completion
            /// callback.
            /// </summary>
            public void GetCharacterComponent()
            {
                GetObjectDragon();
                GetObjectHero();
            }

        #region CustomHero

            /// <summary>
            /// Same flow as GetObjectHero. When the model already exists, the mesh named in
            /// i_InfoStatPlayer is applied instead of the current hero's. On the loading path the
            /// mesh comes from OnMeshLoaded.
            /// </summary>
            public void GetObjectHeroCustomisation(InfoStatPlayer i_InfoStatPlayer, Callback<GameObject> i_CallabackMesh = null)
            {
                m_CallbackEndMeshHero = i_CallabackMesh;
                // The model counts as missing only when both the object and its script are null;
                // after DestroyMeshHero both compare as null in Unity once the destruction has
                // happened.
                if (m_MeshGameObject == null && m_ScriptHeroObject == null)
                {
                    Data.Load(m_PathPrefabHero, m_NamePrefabHero,
                        typeof(GameObject), OnMeshLoaded, string.Empty, false);
                }
                else
                {
                    if (CallbackEndGetCharactersHero != null)
                    {
                        CallbackEndGetCharactersHero();
                    }
                    m_ScriptHeroObject.SetMeshHero(i_InfoStatPlayer.m_InfoStat.MeshPath, i_InfoStatPlayer.m_InfoStat.MeshName, SendObjectHero);

                }
            }
        #endregion

        #region Weapon

            /// <summary>
            /// First call: the prefab is loaded asynchronously and OnMeshLoaded finishes the work.
            /// Later calls: CallbackEndGetCharactersHero fires first, then the current hero's mesh
            /// is applied. The caller's callback is invoked through SendObjectHero when SetMeshHero
            /// completes.
            /// </summary>
            public void GetObjectHero(Callback<GameObject> i_CallabackMesh = null)
            {
                m_CallbackEndMeshHero = i_CallabackMesh;
                if (m_MeshGameObject == null && m_ScriptHeroObject == null)
                {
                   Data.Load(m_PathPrefabHero, m_NamePrefabHero,
                       typeof(GameObject), OnMeshLoaded, string.Empty, false);
                }
                else
                {
                    if (CallbackEndGetCharactersHero != null)
                    {
                        CallbackEndGetCharactersHero();
                    }
                    m_ScriptHeroObject.SetMeshHero(m_CurrentHero.m_InfoStat.MeshPath, m_CurrentHero.m_InfoStat.MeshName, SendObjectHero);
                    
                }

            }

            /// <summary>
            /// Instantiates the loaded prefab and keeps it under this manager. Because this
            /// manager's GameObject stays alive, the model persists with it. The current hero's
            /// mesh is applied and the end event fires after that call.
            /// </summary>
            private void OnMeshLoaded(string i_Id, UnityEngine.Object i_ObjectLoaded)
            {

                // If the loaded object is not a GameObject, the cast gives null and the rest is
                // skipped.
                m_MeshGameObject = Instantiate(i_ObjectLoaded as GameObject) as GameObject;

                if (m_MeshGameObject != null)
                {
                    m_MeshGameObject.transform.parent = this.gameObject.transform;
                    m_ScriptHeroObject = m_MeshGameObject.GetComponent<HeroCustom>();
                    m_ScriptHeroObject.SetMeshHero(m_CurrentHero.m_InfoStat.MeshPath, m_CurrentHero.m_InfoStat.MeshName, SendObjectHero);
           
                    if (CurrentUserManager.CallbackEndGetCharactersHero != null)
                    {
                        CurrentUserManager.CallbackEndGetCharactersHero();
                    }
                }
            }

            /// <summary>
            /// Completion callback handed to SetMeshHero; it forwards the model to whoever made the
            /// latest request.
            /// </summary>
            void SendObjectHero()
            {
                if (m_CallbackEndMeshHero != null)
                {
                    m_CallbackEndMeshHero(m_MeshGameObject);
                }
            }

        #endregion

        #region Object Dragon

            /// <summary>
            /// Mirrors GetObjectHero for the dragon, using the dragon path and name from
            /// m_CurrentHero. Here the script is fetched lazily if the object exists but the
            /// reference was lost. The end event fires after SetMeshHero on the cached path but
            /// before it on the loading path.
            /// </summary>
            public void GetObjectDragon(Callback<GameObject> i_CallabackMesh = null)
            {
                m_CallbackEndMeshDragon = i_CallabackMesh;
                if (m_MeshDragon == null)
                {
                    Data.Load(m_PathPrefabDragon, m_NamePrefabDragon,
                        typeof(GameObject), OnDragonMeshLoaded, string.Empty, false);
                }
                else
                {
                    if (m_ScriptDragonObject == null)
                    {
                        m_ScriptDragonObject = m_MeshDragon.GetComponent<HeroCustom>();
                    }

                    m_ScriptDragonObject.SetMeshHero(m_CurrentHero.m_InfoStat.DragonPath, m_CurrentHero.m_InfoStat.DragonName, SendObjectDragon);

                    if (CallbackEndGetCharacters != null)
                    {
                        CallbackEndGetCharacters();
                    }
                }

            }

            /// <summary>
            /// The dragon's end event is raised before its mesh is applied, so listeners run before
            /// SetMeshHero starts.
            /// </summary>
            private void OnDragonMeshLoaded(string i_Id, UnityEngine.Object i_ObjectLoaded)
            {

                m_MeshDragon = Instantiate(i_ObjectLoaded as GameObject) as GameObject;

                if (m_MeshDragon != null)
                {
                    m_MeshDragon.transform.parent = this.gameObject.transform;
                    m_ScriptDragonObject = m_MeshDragon.GetComponent<HeroCustom>();

                    if (CurrentUserManager.CallbackEndGetCharacters != null)
                    {
                        CurrentUserManager.CallbackEndGetCharacters();
                    }

                    m_ScriptDragonObject.SetMeshHero(m_CurrentHero.m_InfoStat.DragonPath, m_CurrentHero.m_InfoStat.DragonName, SendObjectDragon);
                }
            }

            void SendObjectDragon()
            {
                if (m_CallbackEndMeshDragon != null)
                {
                    m_CallbackEndMeshDragon(m_MeshDragon);
                }
            }
            #endregion

        #region Destroy

            /// <summary>
            /// Unity's Destroy is deferred to the end of the frame. After that, the field compares
            /// equal to null, so the next GetObjectDragon loads a fresh instance.
            /// </summary>
            public void DestroyMeshDragon()
            {
                if (m_MeshDragon == null)
                {
                    return;
                }

                Destroy(m_MeshDragon);
            }

            /// <summary>
            /// Destroying the model also destroys its HeroCustom component, which makes both checks
            /// in GetObjectHero see null and reload the prefab.
            /// </summary>
            public void DestroyMeshHero()
            {
                if (m_MeshGameObject == null)
                {
                    return;
                }

                Destroy(m_MeshGameObject);
            }

            /// <summary>
            /// Brings the hero back from wherever InitCharacterHeroObject placed it: it resets the
            /// layer of every child through the extension method, re-parents it under this manager
            /// and switches it to the menu animation.
            /// </summary>
            public void ResetMeshHero()
            {
                if (m_MeshGameObject == null)
                {
                    return;
                }
                m_MeshGameObject.SetLayerRecursively(LayerMask.NameToLayer("Default"));
                m_MeshGameObject.transform.parent = this.gameObject.transform;
                m_ScriptHeroObject.SetMenuAnim();
            }
        #endregion

        #region InitObject

            /// <summary>
            /// Moves the dragon under i_Transform and resets its local position, scale and rotation
            /// so it sits exactly on that anchor. The dragon must already be loaded.
            /// </summary>
            public void InitCharacterDragonObject(Transform i_Transform)
            {
                this.PlayerDragon.transform.parent = i_Transform;
                this.PlayerDragon.transform.localPosition = Vector3.zero;
                this.PlayerDragon.transform.localScale = Vector3.one;
                this.PlayerDragon.transform.localRotation = Quaternion.identity;
            }

            /// <summary>
            /// Same placement for the hero model, which must already be loaded.
            /// </summary>
            public void InitCharacterHeroObject(Transform i_Transform)
            {
                PlayerHero.transform.parent = i_Transform;
                PlayerHero.transform.localPosition = Vector3.zero;
                PlayerHero.transform.localScale = Vector3.one;
                PlayerHero.transform.localRotation = Quaternion.identity;
            }
        #endregion

        #endregion
     #endregion

        #region Inventory

            /// <summary>
            /// Empties the parsed inventory only; items already placed in the upgradable slots stay
            /// there.
            /// </summary>
            public void ClearInventory()
            {
                m_Inventory.Clear();
            }

            /// <summary>
            /// Unlocks every slot of that nation across all types and saves the inventory file at
            /// once, so the unlock is on disk before listeners react.
            /// </summary>
            public void UnlockNation(GlobalStat.NATION i_Nation)
            {
                foreach (UpgradableItem item in m_UpgradableItems)
                {
                    if (item.m_Nation == i_Nation)
                        item.Unlock();
                }
                ProfileManager.Instance.SaveDataToFile(ProfileManager.UserFiles.Inventory);
                if (CallbackUnlockNation != null)
                {
                    CallbackUnlockNation();
                }
            }

            /// <summary>
            /// Fails without changes when coins are short. On success, the spend goes through
            /// AddOrSubtractCoins, which reports SPEND_COINS and raises the coin event. The stored
            /// copy is marked owned and equipped, and a buy mission matching the type is reported.
            /// With 500 coins and a cost of 200, the balance becomes 300 and TotalCoinsSpent grows
            /// by 200.
            /// </summary>
            public bool BuyItem(PartItem _Item)
            {
                if (m_CurrentCoins >= (ulong)_Item.m_Cost)
                {
                    AddOrSubtractCoins(-_Item.m_Cost);
                    m_TotalCoinsSpent += (ulong)_Item.m_Cost;
                    GetItem(_Item).m_InfoStat.Posseded = true;
                    Equip(_Item);

                    // BUY_FLAG is the default, so a type outside the three cases is reported as a
                    // flag purchase.
                    MissionConfig.ITEM item = MissionConfig.ITEM.BUY_FLAG;
                    switch (_Item.m_TypeItem)
                    {
                        case PartItem.TYPEITEM.Weapon:
                            item = MissionConfig.ITEM.BUY_WEAPON;
                            break;
                        case PartItem.TYPEITEM.Shield:
                            item = MissionConfig.ITEM.BUY_SHIELD;
                            break;
                        case PartItem.TYPEITEM.Flag:
                            item = MissionConfig.ITEM.BUY_FLAG;
                            break;
                    }

                    QuantityBasedMissionStruct quantityMissionSt = new QuantityBasedMissionStruct(item, 1, 0);
                    MissionManager.Instance.Notify(MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GROUP.GLOBAL, quantityMissionSt);
                    return true;
                }

                else return false;
            }

            /// <summary>
            /// Searches the slots in list order and returns the first equipped item of that type
            /// from any nation, or null if none is equipped.
            /// </summary>
            public PartItem GetCurrentEquip(PartItem.TYPEITEM _type)
            {
                foreach (UpgradableItem i in m_UpgradableItems)
                {
                    if (i.m_TypeItem == _type)
                    {
                        PartItem t = i.GetCurrentEquiped();
                        if (t != null)
                        {
                            return t;
                        }
                    }
                }
                return null;
            }

        /// <summary>
        /// Same search as GetCurrentEquip, but returns the slot that holds the equipped item.
        /// </summary>
        public UpgradableItem GetCurrentUpgradableEquip(PartItem.TYPEITEM _type)
        {
            foreach (UpgradableItem i in m_UpgradableItems)
            {
                if (i.m_TypeItem == _type)
                {
                    PartItem t = i.GetCurrentEquiped();
                    if (t != null)
                    {
                        return i;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns a new list; adding to or removing from it leaves m_UpgradableItems unchanged,
        /// but the slot objects are shared.
        /// </summary>
        public List<UpgradableItem> GetAllUpgradable(PartItem.TYPEITEM _type)
        {
            List<UpgradableItem> l = new List<UpgradableItem>();
            foreach (UpgradableItem i in m_UpgradableItems)
            {
                if (i.m_TypeItem == _type)
                {
                    l.Add(i);
                }
            }
            return l;
        }

            /// <summary>
            /// Finds the stored instance with the same type, nation and upgrade level, so that
            /// flags set by Equip and BuyItem land on the copy the slots keep. Returns null when no
            /// slot or level matches.
            /// </summary>
            public PartItem GetItem(PartItem _item)
            {
                foreach (UpgradableItem i in m_UpgradableItems)
                {
                    if (i.m_TypeItem == _item.m_TypeItem && i.m_Nation == _item.m_InfoStat.m_Nation)
                    {
                        foreach (PartItem j in i.m_Upgrades)
                        {
                            if (j.m_UpgradeLevel == _item.m_UpgradeLevel)
                            {
                                return j;
                            }
                        }
                    }
                }
                return null;
            }

        #endregion
        #region Quests

        public int GetMaxLevelReached()
        {
            return m_MaxLevelReached;
        }

        /// <summary>
        /// Keeps the maximum: after ResetData it is -1, so ReachLevel(0) sets it to 0, and a later
        /// ReachLevel(3) then ReachLevel(2) leaves it at 3.
        /// </summary>
        public void ReachLevel(int _level)
        {
            if (_level > m_MaxLevelReached)
            {
                m_MaxLevelReached = _level;
            }
        }

        #endregion
}
