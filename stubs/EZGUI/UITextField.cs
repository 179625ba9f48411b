// Stand-in for the EZ GUI UI kit (outside code), written from its callers: a text entry field.
using UnityEngine;

public class UITextField : MonoBehaviour
{
	public string Text { get; set; } = "";
}
