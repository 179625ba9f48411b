/*
 * Defines the achievement enums and turns config strings into their values. The static constructor
 * registers label tables for TYPE, ITEM and OBJECTIVE with FpEnumAdapter, so the FromString
 * helpers for those three enums can check a name and parse it through the adapter. Any name they
 * don't recognise falls back to a fixed default member. GROUP has no label table and is parsed
 * with the framework's Enum.Parse instead.
 */
using System;

/////////////////////////////////////////////////////////////
/// 
/// Class fot setup achievement
/// 
/////////////////////////////////////////////////////////////
public class AchievementConfig
{
	public enum GROUP
	{
		TEST,
		NONE,
	}

	public enum ITEM
	{
		SCORE,
		TIMER,
		COMBO,
		OPPONENT,
		COMPLETE_MISSION,
	}

	public enum TYPE
	{
		QUANTITY_BASED,
		LEVEL_COMPLETION,
	}
	
	public enum OBJECTIVE
	{
		MORE,
		LESS,
		EQUAL,
		EQUAL_LESS,
		EQUAL_MORE,
	}
	
	/// <summary>
	/// Runs once, before the first static member of this class is used, so the adapter tables are
	/// filled before any parse helper reads them.
	/// </summary>
	static AchievementConfig()
	{
        FpEnumAdapter<TYPE>.Initialize(Fp_TYPE.InitMethod);
        FpEnumAdapter<ITEM>.Initialize(Fp_ITEM.InitMethod);
        FpEnumAdapter<OBJECTIVE>.Initialize(Fp_OBJECTIVE.InitMethod);
	}
    public static ITEM GetItemEnumFromString( string iItem )
    {
        // Returned when the string is not a recognised ITEM label, so an unknown name yields
        // SCORE.
        ITEM lItem = ITEM.SCORE;
        if( FpEnumAdapter<ITEM>.IsDefined( iItem ) )
        {
            lItem = FpEnumAdapter<ITEM>.Parse( iItem );
        }

        return lItem;
    }
    public static TYPE GetTypeEnumFromString( string iType )
    {
        // Fallback when the name is not a recognised TYPE label.
        TYPE lType = TYPE.QUANTITY_BASED;
        if (FpEnumAdapter<TYPE>.IsDefined(iType))
        {
            lType = FpEnumAdapter<TYPE>.Parse(iType);
        }
        
        return lType;
    }
	/// <summary>
	/// GROUP is not registered with FpEnumAdapter, so the name is matched against the GROUP member
	/// names by Enum.Parse.
	/// </summary>
	public static AchievementConfig.GROUP GetGroupEnumFromString( string iGroup )
    {
        GROUP lGroup = AchievementConfig.GROUP.NONE;
        {
            lGroup = (AchievementConfig.GROUP)Enum.Parse(typeof(AchievementConfig.GROUP), iGroup);
        }
        
        return lGroup;
    }
	public static OBJECTIVE GetObjectiveEnumFromString( string iObjective )
    {
        // Fallback when the name is not a recognised OBJECTIVE label.
        OBJECTIVE lObjective = OBJECTIVE.MORE;
        if (FpEnumAdapter<OBJECTIVE>.IsDefined(iObjective))
        {
            lObjective = FpEnumAdapter<OBJECTIVE>.Parse(iObjective);
        }
        
        return lObjective;
    }

    /// <summary>
    /// Supplies the ITEM label table that the static constructor passes to
    /// FpEnumAdapter&lt;ITEM&gt;.Initialize; each label is spelled exactly like its member.
    /// </summary>
    public class Fp_ITEM : FpEnumAdapter<ITEM>
    {
        public static void InitMethod()
        {
            FpEnumAdapter<ITEM>.AddEnumLabel(ITEM.SCORE, "SCORE");
            FpEnumAdapter<ITEM>.AddEnumLabel(ITEM.TIMER, "TIMER");
            FpEnumAdapter<ITEM>.AddEnumLabel(ITEM.COMBO, "COMBO");
            FpEnumAdapter<ITEM>.AddEnumLabel(ITEM.OPPONENT, "OPPONENT");
            FpEnumAdapter<ITEM>.AddEnumLabel(ITEM.COMPLETE_MISSION, "COMPLETE_MISSION");
        }
    };
    public class Fp_TYPE : FpEnumAdapter<TYPE>
    {
        public static void InitMethod()
        {
            FpEnumAdapter<TYPE>.AddEnumLabel(TYPE.QUANTITY_BASED, "QUANTITY_BASED");
            FpEnumAdapter<TYPE>.AddEnumLabel(TYPE.LEVEL_COMPLETION, "LEVEL_COMPLETION");
        }
    };
    public class Fp_OBJECTIVE : FpEnumAdapter<OBJECTIVE>
    {
        public static void InitMethod()
        {
            FpEnumAdapter<OBJECTIVE>.AddEnumLabel(OBJECTIVE.MORE, "MORE");
            FpEnumAdapter<OBJECTIVE>.AddEnumLabel(OBJECTIVE.LESS, "LESS");
            FpEnumAdapter<OBJECTIVE>.AddEnumLabel(OBJECTIVE.EQUAL, "EQUAL");
            FpEnumAdapter<OBJECTIVE>.AddEnumLabel(OBJECTIVE.EQUAL_LESS, "EQUAL_LESS");
            FpEnumAdapter<OBJECTIVE>.AddEnumLabel(OBJECTIVE.EQUAL_MORE, "EQUAL_MORE");
        }
    };
}
