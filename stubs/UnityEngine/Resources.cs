// Stand-in for the Unity engine (the engine is not rebuilt): assets read from the Resources folders.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string i_Path)
		{
			return Load(i_Path, typeof(Object));
		}

		// Under <dataPath>/Resources, then the Resources folder beside the program: .txt, .xml and
		// .bytes give a TextAsset, .prefab a prefab view (the same object each time), .asset a blank
		// placeholder asset of the type it names (missing art). Null when nothing is found or it is
		// not of the type.
		public static Object Load(string i_Path, Type i_Type)
		{
			Object l_Found = Find(i_Path);
			return i_Type.IsInstanceOfType(l_Found) ? l_Found : null;
		}

		static Object Find(string i_Path)
		{
			if (Prefab.s_Cache.TryGetValue(i_Path, out GameObject l_Prefab))
				return l_Prefab;
			foreach (string l_Root in new[] { Path.Combine(Application.dataPath, "Resources"), Path.Combine(AppContext.BaseDirectory, "Resources") })
			{
				string l_File = Path.Combine(l_Root, i_Path);
				foreach (string l_Extension in new[] { ".txt", ".xml", ".bytes" })
					if (File.Exists(l_File + l_Extension))
						return new TextAsset { name = Path.GetFileName(i_Path), bytes = File.ReadAllBytes(l_File + l_Extension), text = File.ReadAllText(l_File + l_Extension) };
				if (File.Exists(l_File + ".prefab"))
					return Prefab.s_Cache[i_Path] = Prefab.Load(l_File + ".prefab");
				if (File.Exists(l_File + ".asset"))
				{
					Object l_Asset = (Object)Activator.CreateInstance(Prefab.FindType(File.ReadAllText(l_File + ".asset").Trim()));
					l_Asset.name = Path.GetFileName(i_Path);
					return l_Asset;
				}
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { m_Done = true };
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get; internal set; }
	}

	// No bundle is ever downloaded.
	public sealed class AssetBundle : Object
	{
		public Object Load(string i_Name, Type i_Type)
		{
			return null;
		}
	}

	// There is no network: done at once, with an error and no bundle.
	public sealed class WWW : IDisposable
	{
		public string error { get; private set; }
		public AssetBundle assetBundle { get; }

		public static WWW LoadFromCacheOrDownload(string i_Url, int i_Version)
		{
			return new WWW { error = "no network" };
		}

		public void Dispose()
		{
		}
	}
}
