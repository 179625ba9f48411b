/*
 * One pooled row of the achievement list. Init fills the description and reward text, plays the ON
 * or OFF checkbox animation, and points the style sheet at the given camera.
 */
using UnityEngine;

public class Panel_Achievement : AbstractPoolObject {
	public SpriteText m_TextDescription = null;
	public SpriteText m_TextReward = null;
	public PackedSprite m_CheckBox = null;
	public StyleSheet m_StyleSheet = null;
	
	private string m_Text_Desc;
	
	private bool m_Complete;
		
	public string TextDescription
	{
		get
		{
			return m_Text_Desc;
		}
	}

	/// <summary>
	/// Drops the inspector references after the base cleanup.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_TextDescription = null;
		m_TextReward = null;
		m_CheckBox = null;
		m_StyleSheet = null;
	}
	
	public void Init(string i_Description, int i_Reward, bool i_Complete, Camera cameraToSet)
	{
		m_TextDescription.Text = i_Description;
		// The reward number replaces each "{0}" in GoalDisplay.m_LocReward; for example, 50 turns
		// "{0}" into "50".
		m_TextReward.Text = GoalDisplay.m_LocReward.Replace ("{0}", i_Reward.ToString ());
		
		m_Complete = i_Complete;
		m_Text_Desc = i_Description;
	
		if (m_Complete)
		{
			m_CheckBox.PlayAnim("ON");
		}
		
        else
		{
			m_CheckBox.PlayAnim("OFF");
		}
		
		//Set the root tile of this style sheet and all child drawers to use the new camera
		m_StyleSheet.SetCameraRecursivly(cameraToSet);
	}
	
    public override void OnPool()
    {
    }

    public override void OnUnpool()
    {
    }

    public void Button_Go_OnClick()
    {
    }
}
