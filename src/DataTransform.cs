using System.IO;

// Holds no cipher on purpose: both calls copy the mission bytes unchanged.
public static class DataTransform
{
	public static void Encrypt(Stream i_Input, Stream i_Output)
	{
		i_Input.CopyTo(i_Output);
	}

	/// <summary>
	/// Leaves the output at the start of the copied bytes, where the caller reads them.
	/// </summary>
	public static void Decrypt(Stream i_Input, Stream i_Output)
	{
		long l_Start = i_Output.Position;
		i_Input.CopyTo(i_Output);
		i_Output.Position = l_Start;
	}
}
