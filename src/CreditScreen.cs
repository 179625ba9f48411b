/*
 * Shows the credits one page at a time from m_CreditsPages. Start shows page 0, and the page
 * buttons change m_CurrentPage and call ShowCurrentPage. ShowCurrentPage activates only the
 * matching page object, then enables or disables the back and next buttons from the same index.
 * The back button and the Android back hook, added in Awake and removed in OnDestroy, return to
 * the previous screen.
 */
using UnityEngine;

public class CreditScreen : UIScreen 
{
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
	
	public UIButton m_BtnBack;
	public UIButton m_BtnNext;
	
	public GameObject [] m_CreditsPages;
	
	private int 		m_CurrentPage;
	/// <summary>
	/// Highest page index Next can reach; with 1, Next is enabled on page 0 and disabled on page 1.
	/// </summary>
	private int			m_TotalPage = 1;
	
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    override protected void OnDestroy() 
	{
		m_AndroidBackMethod -= Button_Back_OnClick;
        base.OnDestroy();
    }

    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    override protected void Awake()
    {
        base.Awake();
        m_AndroidBackMethod += Button_Back_OnClick;
    }

    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    override protected void Start()
    { 
        base.Start();
		ShowCurrentPage();
    }

    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    public override void ShowScreen()
    {
        base.ShowScreen();
    }

    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    public override void HideScreen()
    {
        base.HideScreen();
    }

    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    public override void UnlockScreen()
    {
		base.UnlockScreen();
    }


    //--------------------------------------------------------------------------
    // Private methods
    //--------------------------------------------------------------------------
	
	private void ValidStateBouttons()
	{
		// Back is usable on any page after the first.
		if(m_CurrentPage > 0)
			m_BtnBack.SetControlState( UIButton.CONTROL_STATE.NORMAL );
		else
			m_BtnBack.SetControlState( UIButton.CONTROL_STATE.DISABLED );
			
		if(m_CurrentPage < m_TotalPage)
			m_BtnNext.SetControlState( UIButton.CONTROL_STATE.NORMAL );
		else
			m_BtnNext.SetControlState( UIButton.CONTROL_STATE.DISABLED );
	}
	
	private void ShowCurrentPage()
	{
		for (int i = 0 ; i < m_CreditsPages.Length ; i++)
		{
			// Only the page at m_CurrentPage is active; an index outside the array leaves every
			// page hidden.
			if(i == m_CurrentPage)
				m_CreditsPages[i].SetActive(true);
			else
				m_CreditsPages[i].SetActive(false);
		}

		ValidStateBouttons();
	}

    //--------------------------------------------------------------------------
    // Buttons' handlers
    //--------------------------------------------------------------------------

    #region pressed-handlers

    public void Button_Back_OnClick()
	{
		ApplicationManager.Instance.LoadPreviousScreen();
		PlayBackButtonSfx();
	}

    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
	public void Button_Nordatia_OnClick()
	{
		// Opens a fixed web page through Application.OpenURL.
		Application.OpenURL("http://www.nordatia.com");
	}
	
    //--------------------------------------------------------------------------
    // Page event handlers
    //--------------------------------------------------------------------------

    public void OnBtnBack()
	{
		// ShowCurrentPage refreshes both the visible page and the button states from the new
		// index.
		m_CurrentPage--;
		ShowCurrentPage();
	}
	
	public void OnBtnNext()
	{
		// ShowCurrentPage refreshes both the visible page and the button states from the new
		// index.
		m_CurrentPage++;
		ShowCurrentPage();
	}
	
    #endregion
	
}
