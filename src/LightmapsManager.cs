using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SbkExtensionMethods;
using UnityEngine;

/// <summary>
/// This class is in charge of loading and making available lightmaps ingame
/// </summary>
public class LightmapsManager : BaseManager
{
	/// <summary>
	/// Indicates if we are preloading ONLY one lightmap set
	/// For debug only
	/// </summary>
	public static bool DebugMode = false;
	
	//--------------------------------------
	#region Singleton

	/// <summary>
	/// Static instance of LightmapsManager which allows it to be accessed by any other script.
	/// </summary>
	private static LightmapsManager m_Instance = null;

	/// <summary>
	/// Static Singleton property.
	/// </summary>
	public static LightmapsManager Instance
	{
		get
		{
			return m_Instance;
		}
	}

	#endregion
	//--------------------------------------
	
	public ApplicationConfig.LIGHTMAP_AMBIANCE m_Ambiance;
	
	/// <summary>
	/// Objects that are to be relighted
	/// </summary>
	private GameObject[] m_ObjetsList;
	
	/// <summary>
	/// Indicates if the the manager should dynamicaly build the lightmap
	/// Debug Only
	/// </summary>
	public static bool m_BuildDynamicLightmap = true;
	
	/// <summary>
	/// Indicates the folder where the lightmaps are located
	/// </summary>
	public static string m_TargetFolder = "/Assets/Resources/Lightmaps";
	
	/// <summary>
	/// Lightmap Settings which contains all the NEAR and FAR lightmaps
	/// Key : Scene Name
	/// </summary>
	private Dictionary<string, LightmapLevelConfig> m_LightmapSetting;
	
	/// <summary>
	/// The name of the config file
	/// </summary>
	private static string m_ConfigFileName = "LightmapSave";
	
	/// <summary>
	/// PAth where the dynamic lightmap config file is located
	/// </summary>
	private static string m_ConfigPath;
	
	/// <summary>
	/// This frame's move of the main camera in Update, back or forward
	/// </summary>
	private float m_Nudge = 0.001f;
	
	/// <summary>
	/// Awake this instance.
	/// Initializes the static instance if it is not already set, then loads the config.
	/// </summary>
	protected override void Awake ()
	{	
		// Only the first instance becomes the static instance, but every instance still builds its
		// own dictionary and loads the config.
		if (m_Instance == null) 
		{
			m_Instance = this;
		} 
		else 
		{
		}
		
		m_LightmapSetting = new Dictionary<string, LightmapLevelConfig>();
		// LoadConfig writes through m_Instance, so on a second instance the shared instance's
		// settings are reloaded, not this one's.
		LoadConfig();
	}
	
	private void Start()
	{
		
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}
	
	/// <summary>
	/// Used to Force an update on dynamic lit objects
	/// otherwise the lighting is not set and not updated properly
	/// </summary>
	private void Update()
	{
		// Moving the main camera by a tiny amount every frame forces dynamically lit objects to
		// refresh; the move goes back and forth, so the camera does not drift.
		Camera.main.transform.Translate(Vector3.back * m_Nudge);
		m_Nudge = -m_Nudge;
	}
	
	/// <summary>
	/// Loads the lightmaps.
	/// Loads the NEAR and FAR lightmaps of the currently loaded scene for the given ambiance
	/// </summary>
	/// <param name='i_Ambiance'>
	/// I_ ambiance. The selected ambiance
	/// </param>
	public void LoadLightMap(ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance)
	{
		// Check if the a lightmap folder exist for the current level
		string l_SceneName = Application.loadedLevelName;
		// Resources.Load paths are relative to a Resources folder and carry no extension; a built
		// player has its Resources packed, with no project folder on disk.
		string l_LightmapResourcesPath = "Lightmaps/" + l_SceneName + "/" + i_Ambiance;

		// A scene or ambiance with no first lightmap in Resources keeps its current lightmaps and
		// objects are not set up.
		if (Resources.Load(l_LightmapResourcesPath + "/LightmapFar-0") == null)
			return;
		
		// Only as many slots as the scene already has are filled; a set in Resources with more
		// textures than that is ignored.
		LightmapData[] l_LightmapArray = LightmapSettings.lightmaps;

		for (int i = 0; i < l_LightmapArray.Length; i++)
		{			
			LightmapData l_LData = new LightmapData();
			// Textures are expected as LightmapFar-N and LightmapNear-N with N matching the slot
			// index; a missing file yields a null texture in that slot.
			l_LData.lightmapFar = Resources.Load(l_LightmapResourcesPath + "/LightmapFar-" + i) as Texture2D;
			l_LData.lightmapNear = Resources.Load(l_LightmapResourcesPath + "/LightmapNear-" + i) as Texture2D;
			l_LightmapArray[i] = l_LData;
		}
		
		// Update the lightmapssettings
		LightmapSettings.lightmaps = l_LightmapArray;
		
		// The result is not checked, so a failed object setup does not stop or report the ambiance
		// change.
		SetupObjects(i_Ambiance);
	}
	
	private static void ExtractSceneData(string i_SceneData)
	{
	}
	
	/// <summary>
	/// Setups the objects.
	/// Affects the LightmapData to the dynamic lit objects of the scene
	/// </summary>
	/// <returns>
	/// True if every object could load its lightmap data.
	/// </returns>
	/// <param name='i_Ambiance'>
	/// Ambiance Index
	/// </param>
	private bool SetupObjects(ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance)
	{
		//Find all game object that references a lightmap
		m_ObjetsList = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		if (m_ObjetsList == null)
			return false;
		
		// For each object
		foreach (GameObject l_Element in m_ObjetsList)
		{
			DynamicLightmapShaman l_lightmap = l_Element.GetComponent <DynamicLightmapShaman>();
			if (l_lightmap == null)
				continue;
			
			//Try to load the lightmap data for that object
			// If something goes wrong, return false, because we HAVE to be ok !!!
			if (l_lightmap.LoadLightmapData(Application.loadedLevelName , i_Ambiance) == false)
				return false;
		}
		
		return true;		
	}
	
	/// <summary>
	/// Gets the scene ambiances.
	/// </summary>
	/// <returns>
	/// The scene ambiances.
	/// Null if the given scene doesn't exist
	/// </returns>
	/// <param name='i_SceneName'>
	/// I_ scene name.
	/// </param>
	public int[] GetSceneAmbiances(string i_SceneName)
	{
		// Returns null rather than an empty array for an unknown scene; a known scene with no
		// ambiances gives an empty array.
		if (m_LightmapSetting.ContainsKey(i_SceneName) == false)
			return null;

		int[] l_Resul = new int[m_LightmapSetting[i_SceneName].m_AmbianceList.Count];
		
		int l_Counter = 0;
		// Keys come out in the dictionary's enumeration order, which is not sorted.
		foreach (int l_Key in m_LightmapSetting[i_SceneName].m_AmbianceList.Keys)
		{
			l_Resul[l_Counter] = l_Key;
			l_Counter++;
		}
		
		return l_Resul;
	}
	
	/// <summary>
	/// Saves the current config to file.
	/// </summary>
	/// <param name='i_SceneName'>
	/// Scene name.
	/// </param>
	/// <param name='i_Ambiance'>
	/// Ambiance Index
	/// </param>
	public static void SaveCurrentConfig(string i_SceneName, ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance)
	{
		// Check if the config file exist
		if (string.IsNullOrEmpty(m_ConfigPath))
		{
			// Points into the project's Assets/Resources folder, so saving only makes sense where
			// that folder is writable, as in the editor.
			m_ConfigPath = Application.dataPath + "/Resources/" + m_ConfigFileName + ".bytes";	
		}
		
		
		if (File.Exists(m_ConfigPath) == false)
		{
			// An empty file is created so that File.Open below always finds it.
			File.Create(m_ConfigPath).Dispose();
		}
		
		//Load the configfile
		TextAsset l_ConfigAsset = Resources.Load(m_ConfigFileName) as TextAsset;
		
		// If the asset is loaded
		Dictionary<string, LightmapLevelConfig> l_SaveElements;
		if (l_ConfigAsset != null &&
			l_ConfigAsset.bytes != null)
		{
			// Read the array of byte
			MemoryStream l_MemoryStream =  new MemoryStream(l_ConfigAsset.bytes);
			
			// Instantiate a  BinaryFormatter and deserialize the stream to the temp array
			BinaryFormatter l_BinaryFormatter = new BinaryFormatter();
			try
			{
				// The file holds one byte array that is itself decoded into the dictionary; a
				// corrupt or empty file falls back to an empty dictionary and the old contents are
				// overwritten.
				l_SaveElements = ((byte[]) l_BinaryFormatter.Deserialize(l_MemoryStream)).SbkDeserializeToDictionary<string, LightmapLevelConfig>();
			}
			catch (SerializationException)
			{
				l_SaveElements = new Dictionary<string, LightmapLevelConfig>();
			}
		}
		// No config saved yet, instanciate an empty dictionnary
		else
		{
			l_SaveElements = new Dictionary<string, LightmapLevelConfig>();
		}
		
		// Check if the given scene exist
		if (l_SaveElements.ContainsKey(i_SceneName) == false)
		{
			l_SaveElements.Add(i_SceneName , new LightmapLevelConfig());
		}
		
		// Get the level config
		LightmapLevelConfig l_LevelConfig = l_SaveElements[i_SceneName];
		
		// Any earlier save of this ambiance is replaced, not merged.
		if (l_LevelConfig.m_AmbianceList.ContainsKey((int)i_Ambiance))
			l_LevelConfig.m_AmbianceList.Remove((int)i_Ambiance);
		
		
		// Save the ambiancee
		AmbianceConfig l_AmbianceConfig = new AmbianceConfig();
		l_AmbianceConfig.m_LightmapsList = new List<LightmapSettingsConfig>();
		
		// Save all the lightmaps data
		int l_Counter = 0;
		foreach (LightmapData l_Lightmap in LightmapSettings.lightmaps)
		{
			LightmapSettingsConfig l_LightmapConfig = new LightmapSettingsConfig();
			l_LightmapConfig.m_Index			= l_Counter++;
			l_LightmapConfig.m_LightmapNear		= l_Lightmap.lightmapNear.name;
			// Every lightmap slot must have both a near and a far texture, since their names are
			// read directly.
			l_LightmapConfig.m_LightmapFar		= l_Lightmap.lightmapFar.name;
			
			l_AmbianceConfig.m_LightmapsList.Add(l_LightmapConfig);
		}
		
		l_LevelConfig.m_AmbianceList.Add((int)i_Ambiance , l_AmbianceConfig);
		
		//Save the file again
		using (FileStream file = File.Open(m_ConfigPath, FileMode.Create))
		{
			BinaryFormatter bformatter = new BinaryFormatter();
			try
			{
				// A serialization failure is swallowed and leaves the file partly written.
				bformatter.Serialize(file, l_SaveElements.SbkSerialize<string,LightmapLevelConfig>());
			}
			catch (SerializationException)
			{
			}
		}
	}
	
	/// <summary>
	/// Loads the config from the resources.
	/// </summary>
	public static void LoadConfig()
	{
		//Load the configfile
		TextAsset l_ConfigAsset = Resources.Load(m_ConfigFileName) as TextAsset;
		
		// Without a usable asset, or when decoding fails, the dictionary set in Awake stays empty.
		if (l_ConfigAsset != null &&
			l_ConfigAsset.bytes != null)
		{
			BinaryFormatter l_BinaryFormatter = new BinaryFormatter();
			MemoryStream l_MemoryStream =  new MemoryStream(l_ConfigAsset.bytes);
			try
			{
				// Needs m_Instance to be set; calling this before Awake runs throws.
				m_Instance.m_LightmapSetting = ((byte[]) l_BinaryFormatter.Deserialize(l_MemoryStream)).SbkDeserializeToDictionary<string, LightmapLevelConfig>();
			}
			catch (SerializationException)
			{
				return;
			}
			finally
			{
				l_MemoryStream.Close();
			}
		}
	}

	/// <summary>
	/// Config of a single lightmap
	/// </summary>
	[System.Serializable()]
	public class LightmapSettingsConfig : ISerializable
	{		
		public int		m_Index;
		public string	m_LightmapNear;
		public string	m_LightmapFar;
		
		public LightmapSettingsConfig()
		{
			m_Index = -1;
			m_LightmapNear	= string.Empty;
			m_LightmapFar		= string.Empty;
		}
		
		/// <summary>
		/// Field keys "a", "b", "c" must match those written in GetObjectData.
		/// </summary>
		public LightmapSettingsConfig(SerializationInfo info, StreamingContext context)
        {
            if (info == null) 
                throw new System.ArgumentNullException("info");
			
			m_Index 	= (int) info.GetValue("a", typeof(int));
			m_LightmapNear = (string) info.GetValue("b", typeof(string));
			m_LightmapFar	= (string) info.GetValue("c", typeof(string));
        }
		
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
            if (info == null) 
                throw new System.ArgumentNullException("info");

			info.AddValue("a", this.m_Index , typeof(int));
			info.AddValue("b", this.m_LightmapNear , typeof(string));
			info.AddValue("c", this.m_LightmapFar , typeof(string));
		}
	}
	
	/// <summary>
	/// Config of an ambiance
	/// </summary>
	[System.Serializable()]
	public class AmbianceConfig : ISerializable
	{
		public List<LightmapSettingsConfig> m_LightmapsList;
		
		public AmbianceConfig()
		{
			m_LightmapsList = new List<LightmapSettingsConfig>();
		}

		public AmbianceConfig(SerializationInfo info, StreamingContext context)
        {
            if (info == null) 
                throw new System.ArgumentNullException("info");
			
			// The list is stored as a nested byte array rather than as objects.
			m_LightmapsList = ((byte[]) info.GetValue("a", typeof(byte []))).SbkDeserializeToList<LightmapSettingsConfig>();
        }
		
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
            if (info == null) 
                throw new System.ArgumentNullException("info");
			
			info.AddValue("a", this.m_LightmapsList.SbkSerialize<LightmapSettingsConfig>() , typeof(byte[]));
		}
	}
	
	/// <summary>
	/// Lightmap Config for a given level.
	/// </summary>
	[System.Serializable()]
	public class LightmapLevelConfig : ISerializable
	{
		public Dictionary<int , AmbianceConfig> m_AmbianceList;
		
		public LightmapLevelConfig()
		{
			m_AmbianceList = new Dictionary<int, AmbianceConfig>();
		}
		
		public LightmapLevelConfig(SerializationInfo info, StreamingContext context)
        {
            if (info == null) 
                throw new System.ArgumentNullException("info");

			// Ambiance keys are stored as the integer value of the ambiance enum.
			m_AmbianceList = ((byte[]) info.GetValue("a", typeof(byte[]))).SbkDeserializeToDictionary<int, AmbianceConfig>();
        }
		
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
            if (info == null) 
                throw new System.ArgumentNullException("info");

			info.AddValue("a", this.m_AmbianceList.SbkSerialize<int,AmbianceConfig>() , typeof(byte[]));
		}
	}
}
