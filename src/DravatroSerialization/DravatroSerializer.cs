using System;
using System.IO;

namespace DravatroSerialization
{
	/// <summary>
	/// Writes and reads one value of T (bool, float, int, string or ulong) with the matching
	/// BinaryWriter / BinaryReader call. A null string is written as an empty one.
	/// </summary>
	public class DravatroSerializer<T>
	{
		public static void Write(BinaryWriter i_Writer, T i_Value)
		{
			switch ((object)i_Value)
			{
				case bool l_Bool: i_Writer.Write(l_Bool); break;
				case float l_Float: i_Writer.Write(l_Float); break;
				case int l_Int: i_Writer.Write(l_Int); break;
				case ulong l_ULong: i_Writer.Write(l_ULong); break;
				default: i_Writer.Write((string)(object)i_Value ?? string.Empty); break;
			}
		}

		public static void Read(BinaryReader i_Reader, ref T io_Value)
		{
			object l_Value;
			switch (Type.GetTypeCode(typeof(T)))
			{
				case TypeCode.Boolean: l_Value = i_Reader.ReadBoolean(); break;
				case TypeCode.Single: l_Value = i_Reader.ReadSingle(); break;
				case TypeCode.Int32: l_Value = i_Reader.ReadInt32(); break;
				case TypeCode.UInt64: l_Value = i_Reader.ReadUInt64(); break;
				default: l_Value = i_Reader.ReadString(); break;
			}
			io_Value = (T)l_Value;
		}
	}
}
