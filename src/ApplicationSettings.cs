/////////////////////////////////////////////////////////////
/// 
/// Static classes for belong game owner & developer information
/// Should be be modified by designer based on the specific game
/// The content of this file needs to be modified for each different projects
/////////////////////////////////////////////////////////////

public class ApplicationSettings
{
	/// <summary>
	/// BT_LAST marks the end of the list; m_BuildTypeName has one name for each member before it.
	/// </summary>
	public enum BuildType
	{
		BT_EDITOR,
		BT_IOS,
		BT_ANDROID,
		BT_LAST
	}
	public enum AndroidType
	{
		ABT_GOOGLEPLAY,
		ABT_AMAZON,
		ABT_SAMSUNG,
		ABT_OTHER,
		ABT_LAST
	}

    public enum ResolutionFormat
    {
        RF_DISABLED,
        RF_BUNDLE,
        RF_RESOURCE,
        RF_RETINA,
        RF_HIDEF,
        RF_STANDARD,
        RF_LAST
    }

    /// <summary>
    /// Name arrays are indexed by enum value; m_BuildTypeName[(int)BuildType.BT_ANDROID] is the
    /// third entry. None of the arrays has an entry for its _LAST member, so indexing with that
    /// member falls outside the array.
    /// </summary>
    public static readonly string[] m_BuildTypeName = new string[] { "Editor", "iOS", "Android" };
    public static readonly string[] m_AndroidTypeName = new string[] { "Google Play", "Amazon", "Samsung", "Other" };
    public static readonly string[] m_ResolutionFormatNames = new string[] { "Disabled", "Bundle", "Resources", "Retina", "Hi-Def", "Standard" };

    // build configuration
    public const BuildType      m_BuildType = BuildType.BT_ANDROID;
    public const string         m_BundleName = "";
    public const ResolutionFormat m_ResolutionFormat = ResolutionFormat.RF_DISABLED;
    public const AndroidType m_AndroidType = AndroidType.ABT_GOOGLEPLAY;
    public const string m_PublicKey = "";
    public const string m_PackageName = "com.nordatia.dragon";
    public const bool m_IsSplittedPackage = false;
    public const bool m_InternalBuild = true;
    public const string m_ProjectNumber = "00000";
    public const string m_ProjectName = "DragonRider";

    //orientation
    public const bool m_AllowedRotation_Portrait_Up = true;
    public const bool m_AllowedRotation_Portrait_Down = true;
    public const bool m_AllowedRotation_Landscape_Left = false;
    public const bool m_AllowedRotation_Landscape_Right = false;
}
