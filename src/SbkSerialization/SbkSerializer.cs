using System.IO;
using DravatroSerialization;

namespace SbkSerialization
{
	/// <summary>
	/// Same binary format as DravatroSerializer&lt;T&gt;, under this library's name.
	/// </summary>
	public class SbkSerializer<T> : SbkSerializerBase<T>
	{
		public static void Write(BinaryWriter i_Writer, T i_Value)
		{
			DravatroSerializer<T>.Write(i_Writer, i_Value);
		}

		public static void Read(BinaryReader i_Reader, ref T io_Value)
		{
			DravatroSerializer<T>.Read(i_Reader, ref io_Value);
		}
	}
}
