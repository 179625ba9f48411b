using System.Collections.Generic;

/// <summary>
/// A string-to-enum label table per enum type T. Derived Fp_* classes fill it from their
/// InitMethod, which Initialize runs once.
/// </summary>
public class FpEnumAdapter<T>
{
	private static Dictionary<string, T> s_Labels = new Dictionary<string, T>();
	private static bool s_Initialized;

	public static void Initialize(EnumListInitialization i_Init)
	{
		if (!s_Initialized)
		{
			s_Initialized = true;
			i_Init();
		}
	}

	public static bool IsDefined(string i_Label)
	{
		return s_Labels.ContainsKey(i_Label);
	}

	public static T Parse(string i_Label)
	{
		return s_Labels[i_Label];
	}

	protected static void AddEnumLabel(T i_Value, string i_Label)
	{
		s_Labels[i_Label] = i_Value;
	}
}
