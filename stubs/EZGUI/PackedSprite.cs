// Stand-in for the EZ GUI UI kit (outside code), written from its callers: an animated sprite.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	// The animation playing: its name, or its index as text. Nothing is drawn.
	public string CurrentAnim { get; private set; }

	public void PlayAnim(string i_Name)
	{
		CurrentAnim = i_Name;
	}

	public void PlayAnim(int i_Index)
	{
		CurrentAnim = i_Index.ToString();
	}
}
