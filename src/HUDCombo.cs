/*
 * Shows the combo multiplier, updated from ComboManager.ComboCountChanged between Awake and
 * OnDestroy.
 */
using UnityEngine;

public class HUDCombo : MonoBehaviour
{
    public SpriteText m_ComboText;
    public Animation m_ComboAnim;

    private void Awake()
    {
        ComboManager.ComboCountChanged += new Callback<int>(UpdateCombo);
    }

    private void OnDestroy()
    {
        ComboManager.ComboCountChanged -= new Callback<int>(UpdateCombo);
    }

    public void UpdateCombo(int i_ComboCount)
    {
        // A count of 0 or 1 clears the text without playing the animation, while 3 shows "x3" and
        // restarts the animation.
        if (i_ComboCount <= 1)
        {
            m_ComboText.Text = string.Empty;
            return;
        }
        m_ComboText.Text = "x" + i_ComboCount.ToString();

        m_ComboAnim.Stop();
        m_ComboAnim.Play();
    }
}
