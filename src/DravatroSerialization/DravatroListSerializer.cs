using System.Collections.Generic;
using System.IO;

namespace DravatroSerialization
{
	/// <summary>
	/// Writes a list as its count followed by each element through DravatroSerializer&lt;T&gt;.
	/// Read replaces the list with a new one.
	/// </summary>
	public class DravatroSerializer<TList, T> where TList : ICollection<T>, new()
	{
		public static void Write(BinaryWriter i_Writer, TList i_Value)
		{
			DravatroSerializer<int>.Write(i_Writer, i_Value.Count);
			foreach (T l_Item in i_Value)
			{
				DravatroSerializer<T>.Write(i_Writer, l_Item);
			}
		}

		public static void Read(BinaryReader i_Reader, ref TList io_Value)
		{
			int l_Count = 0;
			DravatroSerializer<int>.Read(i_Reader, ref l_Count);
			io_Value = new TList();
			for (int i = 0; i < l_Count; ++i)
			{
				T l_Item = default(T);
				DravatroSerializer<T>.Read(i_Reader, ref l_Item);
				io_Value.Add(l_Item);
			}
		}
	}
}
