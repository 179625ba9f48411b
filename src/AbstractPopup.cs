using UnityEngine;
using DravatroExtensionMethods;

/// <summary>
/// Screen shown over the others. Its static helper is also used by screens that set layers.
/// </summary>
public class AbstractPopup : AbstractScreen
{
	/// <summary>
	/// Sets the layer of the object and of every object below it.
	/// </summary>
	public static void SetLayerRecursively(GameObject i_Object, int i_Layer)
	{
		i_Object.SetLayerRecursively(i_Layer);
	}
}
