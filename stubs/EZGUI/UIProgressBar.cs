// Stand-in for the EZ GUI UI kit (outside code), written from its callers: a progress bar.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public float Value { get; set; }
}
