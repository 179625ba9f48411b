/*
 * Toggles a drop-down menu between open (0) and closed (any other value), playing the menu's open
 * or close clip and the icon's DOWN or UP animation.
 */
using UnityEngine;

public class ButtonDropDown : MonoBehaviour 
{
	#region ATTRIBUTES
	public PackedSprite m_Icon = null;
	
	public GameObject m_Menu = null;
	
	public AnimationClip m_DropDownAnimOpen = null;
	
	public AnimationClip m_DropDownAnimClose = null;
	
	public int m_StateDropDown = 0; // 0 = Open

	#endregion	
	
	#region OVERRIDE
	// Destroy
	private void OnDestroy()
	{
		m_Icon = null;
		m_Menu = null;
	}
	
	// Awake
	private void Awake()
	{
		// Overrides the inspector value with 1, so the Start call plays the close clip unless a
		// toggle comes first.
		m_StateDropDown = 1;
	}
	
	// Start this instance.
	private void Start()
	{ 
		ShowDropDown();
	}
	#endregion
	
	#region PRIVATE METHODS
	private void ShowDropDown()
	{
		if (m_StateDropDown == 0)
		{
			AnimationExtensions.Play(m_Menu.animation, m_DropDownAnimOpen);
			m_Icon.PlayAnim("DOWN");
			
		}else{
			// Play Close  Anim
			AnimationExtensions.Play(m_Menu.animation, m_DropDownAnimClose);
			m_Icon.PlayAnim("UP");
		}
	}

	#endregion

	#region PUBLIC METHODS

	/// <summary>
	/// Flips 0 to 1 and every other value to 0, then replays the matching animations.
	/// </summary>
	public void OnBtnDropDown()
	{
		if (m_StateDropDown == 0)
		{
			m_StateDropDown = 1;
			
		}else{
			m_StateDropDown = 0;
		}
		
		ShowDropDown();
	}
	#endregion
}
