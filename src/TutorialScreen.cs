/*
 * During Awake, puts this screen's camera into UIManager slot 0; the start button handler does
 * nothing.
 */
using UnityEngine;

public class TutorialScreen : UIScreen
{
	protected override void Awake ()
	{
		base.Awake ();
		UIManager.instance.ReplaceCamera ( 0, mCamera);
	}

	public void ButtonHandler_Start ()
	{
	}
}
