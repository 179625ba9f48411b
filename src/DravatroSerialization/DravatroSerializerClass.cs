using System.IO;
using SbkSerialization;

namespace DravatroSerialization
{
	/// <summary>
	/// Writes a class instance as a "present" flag followed by the instance's own WriteBinary.
	/// Read gives null when the flag is off and creates the instance when the ref is null.
	/// </summary>
	public class DravatroSerializerClass<T> where T : class, ISbkSerializable, new()
	{
		public static void Write(BinaryWriter i_Writer, T i_Value)
		{
			DravatroSerializer<bool>.Write(i_Writer, i_Value != null);
			if (i_Value != null)
			{
				i_Value.WriteBinary(i_Writer);
			}
		}

		public static void Read(BinaryReader i_Reader, ref T io_Value)
		{
			bool l_Present = false;
			DravatroSerializer<bool>.Read(i_Reader, ref l_Present);
			if (!l_Present)
			{
				io_Value = null;
				return;
			}
			if (io_Value == null)
			{
				io_Value = new T();
			}
			io_Value.ReadBinary(i_Reader);
		}
	}
}
