// Stand-in for the EZ GUI UI kit (outside code), written from its callers: the font cache.
using UnityEngine;

public static class FontStore
{
	// Preloads a font definition; nothing is drawn, so there is nothing to load.
	public static void GetFont(TextAsset i_FontDef)
	{
	}
}
