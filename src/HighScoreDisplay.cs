/*
 * Fills two texts once at Start: the localised high-score label with a trailing space, and the
 * high score put in place of {0} in the HUD_Km string.
 */
using UnityEngine;

public class HighScoreDisplay : MonoBehaviour {

	#region ATTRIBUTES
	public static string m_LocLabel = "Label_HighScore";
	public static string m_LocHighScore = "HUD_Km";
	
	
	public SpriteText m_TextLabel;
	public SpriteText m_TextHS;
	
	#endregion
	
	#region OVERRIDE
	// Destroy
	private void OnDestroy()
	{
		m_TextLabel = null;
		m_TextHS = null;
	}
	
	
	// Awake
	private void Awake()
	{
		
	}
	
	// Use this for initialization
	private void Start () {
		m_TextLabel.Text = LocalizationManager.Instance.GetString(m_LocLabel)+ " ";
		m_TextHS.Text = LocalizationManager.Instance.GetString(m_LocHighScore).Replace("{0}",CurrentUserManager.Instance.HighScore.ToString());
	}
	#endregion
}
