/*
 * Marks one customisation category tab as selected or not. InitCatButton stores the tab's
 * category, then each ChangeState call compares it with the current category to set the button
 * state and the glow.
 */
using UnityEngine;

public class ButtonCatCustomisationScreen : MonoBehaviour 
{
	#region ATTRIBUTES
	public GameObject m_Glow = null;
	public UIButton m_Button = null;
	/// <summary>
	/// Set only by InitCatButton. A ChangeState call made before it compares against the enum's
	/// default value.
	/// </summary>
	private CustomisationScreen.Customisation_Category m_Category;
	#endregion
	
	#region OVERRIDE
	// Destroy
	private void OnDestroy()
	{
		m_Glow = null;
		m_Button = null;
	}
	#endregion
	
	#region PUBLIC METHODS
	/// <summary>
	/// init the Button Category
	/// </summary>
	/// <param name='i_Category'>CustomisationScreen.Customisation_Category</param>
	/// <param name='i_CurrentCategory'>CustomisationScreen.Customisation_Category</param>
	public void InitCatButton(CustomisationScreen.Customisation_Category i_Category, CustomisationScreen.Customisation_Category i_CurrentCategory)
	{
		
		m_Category = i_Category;
		ChangeState(i_CurrentCategory);
	}
	
	/// <summary>
	/// Change State of the Button
	/// </summary>
	/// <param name='i_CurrentCategory'>CustomisationScreen.Customisation_Category</param>
	public void ChangeState(CustomisationScreen.Customisation_Category i_CurrentCategory)
	{
		// On a match the button is disabled and the glow shown. Any other category leaves the
		// button in its normal state with the glow hidden.
		if (i_CurrentCategory == m_Category)
		{
			m_Button.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			m_Glow.SetActive(true);
			
		}else{
			m_Button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			m_Glow.SetActive(false);
		}
	}
	#endregion
}
