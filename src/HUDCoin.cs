/*
 * Shows the player's coin count. Start subscribes to PlayerCharacter.CoinEarnedChanged and writes
 * the current total, and each later change animates the text from the last shown count up to the
 * new total.
 */
using UnityEngine;

public class HUDCoin : MonoBehaviour
{
    public TextIncrementation m_CoinText;
    public int      m_CurrentCoins = 0;

    void Start()
    {
        PlayerCharacter.CoinEarnedChanged += new Callback<int>(UpdateCoin);

        m_CoinText.m_CurrentSpriteText.Text = ApplicationConfig.m_Coin + " " + PlayerCharacter.Instance.CoinEarned;
    }

    void OnDestroy()
    {
        PlayerCharacter.CoinEarnedChanged -= new Callback<int>(UpdateCoin);
    }

    void UpdateCoin(int i_CoinCount)
    {
        m_CoinText.SetText(m_CurrentCoins, i_CoinCount, 0.2f, null, ApplicationConfig.m_Coin + " {0}", FabricManagerExt.SoundEvent.ui_wcisc_btn, false, true);
        // The new total becomes the start value of the next animation.
        m_CurrentCoins = i_CoinCount;
    }
}
