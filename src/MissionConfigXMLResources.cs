/*
 * Loads mission definitions from Unity Resources text assets, either by parsing XML or by
 * decrypting and reading a binary stream, and SaveBinary writes that binary stream. Both loaders
 * pick a BaseMission subclass from a mission type value and then let the mission read its own
 * fields from the XML node or from the shared reader. The binary layout is a mission count
 * followed by, for each mission, its type as an int and then the mission's own data. SaveBinary
 * and LoadMissionsFromConfigSourceBinary must therefore keep the same order. MissionSeria is a
 * separate versioned container, with one array per field, for the standard .NET ISerializable
 * interface.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

using DravatroSerialization;
using System.Runtime.Serialization;

public class MissionConfigXMLResources : BaseMissionConfig
{
	/// <summary>
	/// Only the file name without its extension is passed to Resources.Load, so a value such as
	/// "Missions.xml" loads the "Missions" resource.
	/// </summary>
	public string m_MissionFilename = "Missions";
	public string m_MissionFilenameBinary = "MissionsBinary";
	public string m_ResourceFolder = "Resources";
	
	/// <summary>
	/// Parallel arrays, where index k of each array describes the same mission. Each array is
	/// stored under a single-letter key, and the format number is stored under "ver".
	/// </summary>
	[Serializable]
	public class MissionSeria : ISerializable
	{
		public int[] missionId;
		public string[] stringId;
		public string[] name;
		public string[] description;
		public string[] earnedDescription;
		public string[] secretDescription;
		public bool[] secret;
		public int[] points;
		public int[] iconId;
		public int[] SoundeffectID;

		public string[] type;
		public string[] groupe;

		public int[] Tier;
		public int[] Reward;
		public int[] Slot;

		/// <summary>
		/// Written as "ver". The deserializing constructor fills the arrays only for a value it has
		/// a case for, which is 1, and leaves them null for any other value.
		/// </summary>
		public int version = 1;

		public MissionSeria()
		{
		}

		/// <summary>
		/// Called by the formatter. Keys "a" to "o" map to the same fields that GetObjectData
		/// writes under them, so the two key lists must change together.
		/// </summary>
		public MissionSeria(SerializationInfo info, StreamingContext context)
		{
			int ver = (int)info.GetValue("ver", typeof(int));
			switch(ver)
			{
			case 1:
				missionId = (int[])info.GetValue("a", typeof(int[]));
				stringId = (string[])info.GetValue("b", typeof(string[]));
				name = (string[])info.GetValue("c", typeof(string[]));
				description = (string[])info.GetValue("d", typeof(string[]));
				earnedDescription = (string[])info.GetValue("e", typeof(string[]));	
				secretDescription = (string[])info.GetValue("f", typeof(string[]));
				secret = (bool[])info.GetValue("g", typeof(bool[]));
				points = (int[])info.GetValue("h", typeof(int[]));
				iconId = (int[])info.GetValue("i", typeof(int[]));
				SoundeffectID = (int[])info.GetValue("j", typeof(int[]));
				type = (string[])info.GetValue("k", typeof(string[]));
				groupe = (string[])info.GetValue("l", typeof(string[]));
				Tier = (int[])info.GetValue("m", typeof(int[]));
				Reward = (int[])info.GetValue("n", typeof(int[]));
				Slot = (int[])info.GetValue("o", typeof(int[]));
				break;
			default:
				// Unknown version: nothing is read.
				break;
			}
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if( info == null )
			{
				throw new System.ArgumentNullException("info");
			}

			info.AddValue("ver", version);
			info.AddValue("a", missionId);
			info.AddValue("b", stringId);
			info.AddValue("c", name);
			info.AddValue("d", description);
			info.AddValue("e", earnedDescription);
			info.AddValue("f", secretDescription);
			info.AddValue("g", secret);
			info.AddValue("h", points);
			info.AddValue("i", iconId);
			info.AddValue("j", SoundeffectID);
			info.AddValue("k", type);
			info.AddValue("l", groupe);
			info.AddValue("m", Tier);
			info.AddValue("n", Reward);
			info.AddValue("o", Slot);
		}
	}
	    
	/// <summary>
   /// Loads the missions from the xml provided by the mission resource
   /// </summary>
	public override List<BaseMission> LoadMissionsFromConfigSource()
	{
		// A missing resource returns this empty list, so callers get an empty list rather than
		// null.
		List<BaseMission> l_MissionsList = new List<BaseMission>();
		
		// Load XML Resource
		TextAsset l_MissionAsset = (TextAsset)Resources.Load(Path.GetFileNameWithoutExtension(m_MissionFilename), typeof(TextAsset));
		
		if (l_MissionAsset == null)
		{
			return l_MissionsList; 
		}

		XmlTool.XmlParser l_Parser = new XmlTool.XmlParser();
		l_Parser.Parse(l_MissionAsset.text);
		XmlTool.XmlNode l_Root = null;
		
		// Access the root XML element in the file.
		l_Root = l_Parser.GetRoot();
		
	    MissionConfig.TYPE l_Type;

		// Go over all the items (each item is a missions) in resources/XML folder.
        foreach (XmlTool.XmlNode l_Item in l_Root.GetChildList())
        {
            // Read the data type for the current mission.
            l_Type = MissionConfig.GetTypeEnumFromString(l_Item.GetChild("type").GetElement());

            // For each mission in resources/XML folder create corresponding instance of the class and fill the parameters of that class.
            switch (l_Type)
            {
                // Each known type appends an empty mission, and the call after the switch fills
                // the entry just appended from this node.
                case MissionConfig.TYPE.QUANTITY_BASED:
                    l_MissionsList.Add(new QuantityBasedMission());
                    break;

                case MissionConfig.TYPE.LEVEL_COMPLETION:
                    l_MissionsList.Add(new LevelCompletionMission());
                    break;

                default:
                    break;
            }
            
			// Loads the data about current mission that is stored in the resources.
			l_MissionsList[l_MissionsList.Count - 1].LoadXMLConfiguration(l_Item);
        }

		return l_MissionsList;
	}

	public override List<BaseMission> LoadMissionsFromConfigSourceBinary()
	{
		List<BaseMission> l_MissionsList = new List<BaseMission>();
		
		// The same extension-stripping rule as the XML loader applies, so the name must match a
		// Resources asset.
		string l_RessourceName = Path.GetFileNameWithoutExtension(m_MissionFilenameBinary);
		

		// Load seriailzed & encrypted mission data
		TextAsset _textAsset = Resources.Load(l_RessourceName) as TextAsset;
		
		if (_textAsset == null)
		{
			return l_MissionsList; 
		}

		// temp is pre-filled with a copy of the asset bytes and rewound, then
		// DataTransform.Decrypt reads from input and writes its output into temp. The reader below
		// consumes temp.
		MemoryStream temp = new MemoryStream();
		MemoryStream input = new MemoryStream(_textAsset.bytes);
		temp.Write(_textAsset.bytes,0,_textAsset.bytes.Length);
		temp.Seek(0,SeekOrigin.Begin);
		DataTransform.Decrypt(input, temp);
		input.Close();

		
		using( BinaryReader _reader = new BinaryReader(temp) )
		{
			// The count comes first and bounds the loop; it matches the first value SaveBinary
			// writes.
			int count = 0;
			DravatroSerializer<int>.Read( _reader, ref count );

			for( int i = 0; i < count; i++ )
			{
				// The stored tag is cast back to MissionConfig.TYPE. For example, a value equal to
				// (int)LEVEL_COMPLETION creates a LevelCompletionMission.
				int typei = 0;
				DravatroSerializer<int>.Read( _reader, ref typei );
				MissionConfig.TYPE type = (MissionConfig.TYPE)typei;
				
				BaseMission newMission = null;
				switch( type )
				{
				case MissionConfig.TYPE.LEVEL_COMPLETION:
					newMission = new LevelCompletionMission();
					break;
				case MissionConfig.TYPE.QUANTITY_BASED:
					newMission = new QuantityBasedMission();
					break;
				default:
					// Unknown type: stop reading.
					return l_MissionsList;
				}

			    // Every mission reads its fields from the same sequential reader, so if one
			    // mission reads more or fewer bytes than it wrote, every later type tag is
			    // misread.
			    newMission.LoadBinaryConfiguration( _reader );

			    l_MissionsList.Add(newMission);
			}
		}
		
		temp.Close();

		return l_MissionsList;
	}


    /// <summary>
    /// Writes the count, then a type tag and data for each mission, in the layout the binary loader
    /// expects. The whole buffer is then encrypted into i_path, and FileMode.Create replaces any
    /// existing file. For example, two missions give: 2, type, data, type, data.
    /// </summary>
    public static void SaveBinary(List<BaseMission> i_MissionsList, string i_path)
    {
		MemoryStream temp = new MemoryStream();
		using( BinaryWriter _writer = new BinaryWriter(temp) )
		{
			DravatroSerializer<int>.Write( _writer, i_MissionsList.Count );
			for( int i = 0; i < i_MissionsList.Count; i++ )
			{
				// Type of the mission, needed to recreate it on load.
				DravatroSerializer<int>.Write( _writer, (int)i_MissionsList[i].Type );
				i_MissionsList[i].SaveBinaryConfiguration(_writer);	
			}

			// Rewinds the buffer so Encrypt reads it from the first byte; after writing, the
			// position sits at the end.
			temp.Seek(0,SeekOrigin.Begin);
			FileStream cypherTo = new FileStream(i_path,FileMode.Create);
	
			// Any exception from Encrypt propagates unchanged, and finally closes the file in both
			// cases.
			try
			{
				DataTransform.Encrypt(temp, cypherTo);
			}
			catch(Exception)
			{
				throw;
			}
			finally
			{
				cypherTo.Close();
			}
		}
    }
}
