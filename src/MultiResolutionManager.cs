using System.IO;
using UnityEngine;
using SbkExtensionMethods;

/// This class is the core of the multiresolution manager. 
///
public class MultiResolutionManager : MonoBehaviour
{
  //--------------------------------------
  #region AtlasInfo
  /// This class stores information about a specific texture atlas.
  ///
  private class AtlasInfo
  {
    /// <summary>
    /// COUNT is the number of formats and sizes m_Dimensions; reordering the values changes which
    /// stored dimensions belong to which format.
    /// </summary>
    public enum FORMAT { SD = 0, HD, TabHD, Original, COUNT }

    public string m_Name = string.Empty;
    public string m_Path = string.Empty;
    public string m_GUID = string.Empty;
    public string m_AssetName = string.Empty;
    /// <summary>
    /// One width and height pair per format, read in FORMAT order.
    /// </summary>
    public int[][] m_Dimensions = new int[(int)FORMAT.COUNT][] { new int[2], new int[2], new int[2], new int[2] };
    
    public int m_TextureCount = 0;
    public AtlasTextureInfo[] m_TextureList = null;
  }
  #endregion


  //--------------------------------------
  #region AtlasTextureInfo
  /// Reference to a texture of an atlas.
  ///
  private class AtlasTextureInfo
  {
    public AtlasTextureInfo()
    {
      m_Path = string.Empty;
      m_GUID = string.Empty;
    }

    public string m_Path;
    public string m_GUID;
    /// <summary>
    /// Four bottom-left and four top-right points, one per format, as read in Start.
    /// </summary>
    public Vector2[] m_CoordinatesBL = new Vector2[4];
    public Vector2[] m_CoordinatesTR = new Vector2[4];
  }
  #endregion

  //-------------------------------
  //--------------------------------------
  #region Singleton

  /// <summary>
  /// Static instance of MultiResolutionManager which allows it to be accessed by any other script.
  /// </summary>
  private static MultiResolutionManager mso_Instance = null;
  
  /// <summary>
  /// Static Singleton property.
  /// </summary>
  public static MultiResolutionManager Instance
  {
    get
    {
      return mso_Instance;
    }
  }
  #endregion
  //--------------------------------------

  private int m_AtlasCount = 0; 
  private AtlasInfo[] m_AtlasList = null;
  public string m_SDAssetBundleURL = string.Empty;
  public string m_HDAssetBundleURL = string.Empty;
  public string m_TabHDAssetBundleURL = string.Empty;
  private string m_ResolutionSubFolder = string.Empty;

  private AtlasInfo.FORMAT mo_SelectedFormat = AtlasInfo.FORMAT.SD;
  void Start()
  {
    //Initialize Variables
    m_AtlasCount = 0;
    m_AtlasList = null;
    m_ResolutionSubFolder = string.Empty;
    mo_SelectedFormat = AtlasInfo.FORMAT.SD;
    
    //Ensure only one instance of this object is ever created...
    if (mso_Instance != null)
    {
      // A later duplicate removes itself, leaving the first instance active.
      DestroyObject(gameObject);
      return;
    }
    else
    {
      mso_Instance = this;
    }

    // Load Atlas indexing info
    //-----
    TextAsset ltxt_TexInfo = Resources.Load("MultiResolutionManager_Assets/MultiResolutionManagerInfo") as TextAsset;
	// Fails if the info asset is missing, because the null result is not checked.
	System.IO.MemoryStream lms_TIStream = new System.IO.MemoryStream(ltxt_TexInfo.bytes);
	System.IO.BinaryReader lbr_Temp = new System.IO.BinaryReader(lms_TIStream);

	// The reads below must follow the file layout exactly: count, then per atlas name, GUID, path,
	// texture count, each texture's GUID, path and four BL/TR pairs, then four dimension pairs.
	m_AtlasCount = lbr_Temp.ReadInt32();
    m_AtlasList = new AtlasInfo[m_AtlasCount];
    for (int i = 0; i < m_AtlasCount; ++i)
    {
		AtlasInfo lo_Atlas = new AtlasInfo();
		m_AtlasList[i] = lo_Atlas;
		
		lo_Atlas.m_Name = lbr_Temp.ReadString();
		lo_Atlas.m_GUID = lbr_Temp.ReadString();
		lo_Atlas.m_Path = lbr_Temp.ReadString();
		lo_Atlas.m_TextureCount = lbr_Temp.ReadInt32();
		// With zero textures m_TextureList stays null.
		if (lo_Atlas.m_TextureCount > 0)
		{
			lo_Atlas.m_TextureList = new AtlasTextureInfo[lo_Atlas.m_TextureCount];
			for (int j = 0; j < lo_Atlas.m_TextureCount; ++j)
			{
				AtlasTextureInfo lo_Tex = new AtlasTextureInfo();
				lo_Atlas.m_TextureList[j] = lo_Tex;
				
				lo_Tex.m_GUID = lbr_Temp.ReadString();
				lo_Tex.m_Path = lbr_Temp.ReadString();
				for (int k = 0; k < 4; ++k)
				{
					lo_Tex.m_CoordinatesBL[k].x = lbr_Temp.ReadSingle();
					lo_Tex.m_CoordinatesBL[k].y = lbr_Temp.ReadSingle();
					
					lo_Tex.m_CoordinatesTR[k].x = lbr_Temp.ReadSingle();
					lo_Tex.m_CoordinatesTR[k].y = lbr_Temp.ReadSingle();
				}
			}
		}
		for (int k = 0; k < 4; ++k)
		{
			lo_Atlas.m_Dimensions[k][0] = lbr_Temp.ReadInt32();
			lo_Atlas.m_Dimensions[k][1] = lbr_Temp.ReadInt32();
		}

		lo_Atlas.m_AssetName = lo_Atlas.m_Name;
		
		// The format is always SD at this point, so each asset name ends in "_SD", for example
		// "Props" becomes "Props_SD".
		if (mo_SelectedFormat == AtlasInfo.FORMAT.SD)
		{
			lo_Atlas.m_AssetName = lo_Atlas.m_AssetName + "_SD";
		}
		else if (mo_SelectedFormat == AtlasInfo.FORMAT.HD)
		{
			lo_Atlas.m_AssetName = lo_Atlas.m_AssetName + "_HD";
		}
		else if (mo_SelectedFormat == AtlasInfo.FORMAT.TabHD)
		{
			lo_Atlas.m_AssetName = lo_Atlas.m_AssetName + "_TabHD";
		}
		else
		{
			lo_Atlas.m_AssetName = lo_Atlas.m_AssetName + "_Original";
		}
    }
		
	lms_TIStream.Close();
	lms_TIStream.Dispose();
  }

  /// Called by Unity before the GameObject is actually destroyed
  void OnDestroy() 
	{
		if (mso_Instance == this)
		{
	    	mso_Instance = null;
		}
  	}

  /// Get the asset bundle reference (from atlas texture), according to the current resolution
  /// This function is needed becasue cloths can show atlas textures and its RendererTextures
  /// are harcoded AT DESIGN TIME, thus, they are impossible to change at RUN TIME.
  /// AI param is used to get the Atlas Index.
  public Texture GetSpecificResolutionTexturePath(Texture ao_Texture, ref int ai_AtlasIndex)
  {
	  // Always reports no atlas and no texture.
	  ai_AtlasIndex = -1;
	  
	  return null;
  }
  
  /// Get the atlas based on the found texture. Should be used after calling to GetSpecificResolutionTexturePath
  /// because it sets and atlas index.
  public bool GetTextureUVs(int ai_AtlasIndex, string ao_TextureGUID, ref Vector2[] ao_UVs)
  {
	  return false;
  }
  	
  public bool ConvertTextureUVs(int ai_AtlasIndex, ref Vector2[] ao_UVs)
  {
	  return false;
  }
}
