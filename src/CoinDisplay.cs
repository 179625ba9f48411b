using UnityEngine;

public class CoinDisplay : MonoBehaviour {

	#region ATTRIBUTES
	public TextIncrementation m_CoinText = null;
	public int m_CurrentCoins; //Current coin count displayed
	#endregion

	#region OVERRIDE
	///Add callback function reference to events related to CurrentUserManager.
	private void Awake()
	{
		// Removing with a new delegate works because delegates with the same target and method
		// compare equal.
		CurrentUserManager.CallbackCurrentCoins += new Callback<int>(UpdateCoin);
		m_CurrentCoins = (int)CurrentUserManager.Instance.CurrentCoins;
		m_CoinText.m_CurrentSpriteText.Text = ApplicationConfig.m_Coin + " " + CurrentUserManager.Instance.CurrentCoins.ToString();
	}
	
	///Remove callback function reference from events related to CurrentUserManager.
	private void OnDestroy()
	{
		CurrentUserManager.CallbackCurrentCoins -= new Callback<int>(UpdateCoin);
	}
	#endregion
	
	#region PRIVATE METHODS
	/// <summary>
	/// The old count is passed before it is overwritten, so these two lines must stay in this
	/// order.
	/// </summary>
	private void UpdateCoin(int i_CoinCount)
	{
		m_CoinText.SetText(m_CurrentCoins, i_CoinCount, 0.2f, null, ApplicationConfig.m_Coin+" {0}", FabricManagerExt.SoundEvent.ui_wcisc_btn, false, true);
		m_CurrentCoins = i_CoinCount;
	}
	#endregion
}
