using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A test that starts the program as the Launcher does and touches it as the Launcher's input does.
/// </summary>
public abstract class SceneTest : GameTest
{
	protected void Launch()
	{
		ApplicationLauncher.CreateScene();
		Host.RunSeconds(10);
	}

	/// <summary>One line of the Launcher's input, then the time the Launcher gives it.</summary>
	protected void Touch(string i_Line)
	{
		Assert.True(Program.Touch(i_Line), "nothing took " + i_Line);
		Host.RunSeconds(3);
	}

	/// <summary>Unlocks a nation as a player does: the code popup, the code typed, then OK.</summary>
	protected void EnterCode(string i_Code)
	{
		Touch("Button_Unlock_OnClick");
		Touch("type " + i_Code);
		Touch("ButtonValidationOnTap");
	}

	protected static T Find<T>() where T : Component
	{
		return Host.Roots.Select(o => o.GetComponent<T>()).LastOrDefault(c => c != null);
	}

	protected static ApplicationConfig.SCREEN Screen
	{
		get { return ApplicationManager.Instance.CurrentScreen; }
	}

	/// <summary>The visible texts of the open screen or top popup.</summary>
	protected static string[] Texts<T>() where T : Component
	{
		return Find<T>().gameObject.GetComponentsInChildren<SpriteText>().Where(t => t.IsVisible).Select(t => t.Text).ToArray();
	}
}
