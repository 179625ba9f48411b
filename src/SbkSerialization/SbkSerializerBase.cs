using System.IO;
using DravatroSerialization;

namespace SbkSerialization
{
	/// <summary>
	/// Holds the out form of Read: C# cannot declare it beside the ref form in SbkSerializer&lt;T&gt;.
	/// </summary>
	public class SbkSerializerBase<T>
	{
		public static void Read(BinaryReader i_Reader, out T o_Value)
		{
			o_Value = default(T);
			DravatroSerializer<T>.Read(i_Reader, ref o_Value);
		}
	}
}
