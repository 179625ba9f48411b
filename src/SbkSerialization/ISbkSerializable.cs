using System.IO;

namespace SbkSerialization
{
	/// <summary>
	/// An object that writes itself to a binary stream and reads itself back, returning itself.
	/// </summary>
	public interface ISbkSerializable
	{
		void WriteBinary(BinaryWriter aOutput);
		ISbkSerializable ReadBinary(BinaryReader aInput);
	}
}
