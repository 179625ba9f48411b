using System.IO;

namespace DravatroSerialization
{
	/// <summary>
	/// An object that writes itself to a binary stream and reads itself back, returning itself.
	/// </summary>
	public interface IDravatroSerializable
	{
		void WriteBinary(BinaryWriter aOutput);
		IDravatroSerializable ReadBinary(BinaryReader aInput);
	}
}
