/*
 * Lets a Unity component fire the level's ultimate-explosion event through Play.
 */
using UnityEngine;

public class HUDFXUltimateEvent : MonoBehaviour 
{
	public HUDFXUltimateEvent()
	{
	
	}

	public void Play()
	{
		LevelManager.FXUltimateExplodeEvent.Invoke();
	}
}
