using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SbkExtensionMethods
{
	/// <summary>
	/// Turns a whole dictionary or list into a byte array with BinaryFormatter, and back.
	/// </summary>
	public static class SbkExtensions
	{
		public static byte[] SbkSerialize<TKey, TValue>(this Dictionary<TKey, TValue> i_Dictionary)
		{
			return ToBytes(i_Dictionary);
		}

		public static byte[] SbkSerialize<T>(this List<T> i_List)
		{
			return ToBytes(i_List);
		}

		public static Dictionary<TKey, TValue> SbkDeserializeToDictionary<TKey, TValue>(this byte[] i_Bytes)
		{
			// The cast throws if the bytes hold another serialized type. Bytes that are not a
			// valid stream make Deserialize throw first.
			return (Dictionary<TKey, TValue>)FromBytes(i_Bytes);
		}

		public static List<T> SbkDeserializeToList<T>(this byte[] i_Bytes)
		{
			return (List<T>)FromBytes(i_Bytes);
		}

		private static byte[] ToBytes(object i_Object)
		{
			using (MemoryStream l_Stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(l_Stream, i_Object);
				// ToArray returns only the written bytes, not the stream's spare capacity.
				return l_Stream.ToArray();
			}
		}

		private static object FromBytes(byte[] i_Bytes)
		{
			using (MemoryStream l_Stream = new MemoryStream(i_Bytes))
			{
				return new BinaryFormatter().Deserialize(l_Stream);
			}
		}
	}
}
