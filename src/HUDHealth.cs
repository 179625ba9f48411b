/*
 * Drives a progress bar from the player's health ratio. Damage and regeneration events share the
 * one handler.
 */
using UnityEngine;

public class HUDHealth : MonoBehaviour
{
    public UIProgressBar mProgressBar;

    void Start()
    {
        PlayerCharacter.HealthChanged += new Callback<float>(UpdateHealth);
        PlayerCharacter.HealthReg += new Callback<float>(UpdateHealth);
    }

    void OnDestroy()
    {
        PlayerCharacter.HealthChanged -= new Callback<float>(UpdateHealth);
        PlayerCharacter.HealthReg -= new Callback<float>(UpdateHealth);
    }

    void UpdateHealth(float i_Progress)
    {
        // Receives the current HP divided by the base HP, as computed in PlayerCharacter.
        mProgressBar.Value = i_Progress;
    }
}
