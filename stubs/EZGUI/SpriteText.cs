// Stand-in for the EZ GUI UI kit (outside code), written from its callers: a text on screen.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	// The kit keeps the text in this field; Text reads and writes the same value.
	public string text = "";

	public bool IsVisible { get; private set; } = true;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public void Hide(bool i_Hide)
	{
		IsVisible = !i_Hide;
	}
}
