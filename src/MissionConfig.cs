/// <summary>
/// Configuration of the Missions: enums and their string conversions
/// </summary>
public class MissionConfig
{
	/// <summary>
	/// group of Missions
	/// </summary>
	public enum GROUP {
		/// <summary>
		/// GROUP is parsed with System.Enum.Parse by its name, so renaming GLOBAL changes which
		/// strings are accepted.
		/// </summary>
		GLOBAL = 0
	
	}

	/// <summary>
	/// Item tracked by a Mission
	/// </summary>
	public enum ITEM {
		DEFEAT_ENEMIES,				//Defeat Enemies
		DEFLECTFIREBALL,			//Deflect the Fireballs
		NODAMAGE,					//Finish Level without Damage
		BUY_WEAPON,					//Buy a Weapon
		BUY_SHIELD,					//Buy a Shield
		BUY_FLAG,					//Buy a Flag
		MILESTONE01,				//Milestone01
		MILESTONE02,				//Milestone02
		MILESTONE03,				//Milestone03
		DISPATCH_ENEMIES,			//Dispatch Enemies
		HEAL,						//Heal
		SPEND_COINS,				//Coin
		FLY,						//Loop, barrel Roll, Fly
		SURVIVE_DRAGON_CHARGE,		//Survive Dragon Charge
	}

	/// <summary>
	/// Comparison used to check a Mission objective
	/// </summary>
	public enum OBJECTIVE {
		MORE,
		LESS,
		EQUAL,
		EQUAL_LESS,
		EQUAL_MORE,
	}
	
	/// <summary>
	/// Type of Mission
	/// </summary>
	public enum TYPE {
		QUANTITY_BASED,		// Quantity based Mission
		LEVEL_COMPLETION	// Ending level Mission
	}

	/// <summary>
	/// This static constructor runs before the first use of any static member of MissionConfig, so
	/// the label tables are filled before the string getters below call IsDefined or Parse.
	/// </summary>
	static MissionConfig(){
		FpEnumAdapter<TYPE>.Initialize(new EnumListInitialization(Fp_TYPE.InitMethod));
		FpEnumAdapter<ITEM>.Initialize(new EnumListInitialization(Fp_ITEM.InitMethod));
		FpEnumAdapter<OBJECTIVE>.Initialize(new EnumListInitialization(Fp_OBJECTIVE.InitMethod));
		
	}
	
	/// <summary>
	/// Labels of the ITEM enum
	/// </summary>
	public class Fp_ITEM :FpEnumAdapter<ITEM>
	{
		public static void InitMethod(){
			
			// The labels are spelled exactly like the enum names, so mission data must use these
			// exact spellings.
			AddEnumLabel(ITEM.DEFEAT_ENEMIES, "DEFEAT_ENEMIES");
			AddEnumLabel(ITEM.DEFLECTFIREBALL, "DEFLECTFIREBALL");
			AddEnumLabel(ITEM.NODAMAGE, "NODAMAGE");
			AddEnumLabel(ITEM.BUY_WEAPON, "BUY_WEAPON");
			AddEnumLabel(ITEM.BUY_SHIELD, "BUY_SHIELD");
			AddEnumLabel(ITEM.BUY_FLAG, "BUY_FLAG");
			AddEnumLabel(ITEM.MILESTONE01, "MILESTONE01");
			AddEnumLabel(ITEM.MILESTONE02, "MILESTONE02");
			AddEnumLabel(ITEM.MILESTONE03, "MILESTONE03");
			AddEnumLabel(ITEM.DISPATCH_ENEMIES, "DISPATCH_ENEMIES");
			AddEnumLabel(ITEM.HEAL, "HEAL");
			AddEnumLabel(ITEM.SPEND_COINS, "SPEND_COINS");
			AddEnumLabel(ITEM.FLY, "FLY");
			AddEnumLabel(ITEM.SURVIVE_DRAGON_CHARGE, "SURVIVE_DRAGON_CHARGE");
		}
		
	}
	
	/// <summary>
	/// Labels of the TYPE enum
	/// </summary>
	public class Fp_TYPE :FpEnumAdapter<TYPE>
	{
		public static void InitMethod(){
			
			AddEnumLabel(TYPE.QUANTITY_BASED, "QUANTITY_BASED");
			AddEnumLabel(TYPE.LEVEL_COMPLETION, "LEVEL_COMPLETION");
		}
		 
	}
	
	/// <summary>
	/// Labels of the OBJECTIVE enum
	/// </summary>
	public class Fp_OBJECTIVE :FpEnumAdapter<OBJECTIVE>
	{
		public static void InitMethod(){
			
			AddEnumLabel(OBJECTIVE.MORE, "MORE");
			AddEnumLabel(OBJECTIVE.LESS, "LESS");
			AddEnumLabel(OBJECTIVE.EQUAL, "EQUAL");
			AddEnumLabel(OBJECTIVE.EQUAL_LESS, "EQUAL_LESS");
			AddEnumLabel(OBJECTIVE.EQUAL_MORE, "EQUAL_MORE");
		}
		
	}

	public static ITEM GetItemEnumFromString(string iItem)
	{
		// A string the adapter does not know returns DEFEAT_ENEMIES, so a misspelt item reads as
		// that item.
		ITEM result = ITEM.DEFEAT_ENEMIES;
		if (FpEnumAdapter<ITEM>.IsDefined(iItem))
		{
			result = FpEnumAdapter<ITEM>.Parse(iItem);
		}
		return result;
	}

	public static TYPE GetTypeEnumFromString(string iType)
	{
		// An unknown type string returns QUANTITY_BASED.
		TYPE result = TYPE.QUANTITY_BASED;
		if (FpEnumAdapter<TYPE>.IsDefined(iType))
		{
			result = FpEnumAdapter<TYPE>.Parse(iType);
		}
		return result;
	}

	public static GROUP GetGroupEnumFromString(string iGroup) {
		GROUP result = GROUP.GLOBAL;
		// This getter has no fallback. Enum.Parse throws on a null string or an unknown name, and
		// it also accepts a numeric string such as "0". The GLOBAL assigned above is always
		// overwritten.
		result = (GROUP)System.Enum.Parse(typeof(GROUP), iGroup);
		return result;
	}

	public static OBJECTIVE GetObjectiveEnumFromString(string iObjective)
	{
		// An unknown objective string returns MORE.
		OBJECTIVE result = OBJECTIVE.MORE;
		if (FpEnumAdapter<OBJECTIVE>.IsDefined(iObjective))
		{
			result = FpEnumAdapter<OBJECTIVE>.Parse(iObjective);
		}
		return result;
	}
}
