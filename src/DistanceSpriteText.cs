using UnityEngine;

/// <summary>
/// Shows the distance run in the current level
/// </summary>
public class DistanceSpriteText : MonoBehaviour {

	#region ATTRIBUTES
	/// <summary>
	/// loc unit
	/// </summary>
	private const string m_LocDistanceUnit = "HUD_Km";

	/// <summary>
	/// Our sprite attached to the Gameobject
	/// </summary>
	private SpriteText m_CurrentSpriteText = null;

	/// <summary>
	/// The Current Text of the Sprite
	/// </summary>
	private string m_CurrentText = string.Empty;
	#endregion

	#region OVERRIDE
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		m_CurrentSpriteText = gameObject.GetComponent<SpriteText>();
		if (m_CurrentSpriteText == null)
		{
			return;
		}
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		if (LevelManager.Instance != null)
		{
			LevelManager.DistanceRun += new Callback<float>(UpdateDisplayDistance);
			// The distance is divided by 1000 before display. For example, 1500 becomes 1.5 and is
			// shown as "1.5".
			UpdateDisplayDistance(LevelManager.Instance.PlayerDistTraveled / 1000f);	
		}
	}
	
	/// <summary>
	/// Stops listening to the distance run: the event is static and outlives this text.
	/// </summary>
	private void OnDestroy()
	{
		LevelManager.DistanceRun -= new Callback<float>(UpdateDisplayDistance);
	}
	#endregion

	#region PRIVATE METHODS
	/// <summary>
	/// Updates the display distance.
	/// </summary>
	/// <param name="i_Distance">distance to show</param>
	private void UpdateDisplayDistance(float i_Distance)
	{
		// check if the string stays the same
		if (i_Distance.ToString("0.0") == m_CurrentText)
			return;

		// The cache holds the one-decimal text, so changes that leave it unchanged skip the
		// localization lookup and the text write.
		m_CurrentText = i_Distance.ToString("0.0");
		if (m_CurrentSpriteText != null)
		{
			// The localized unit string must contain "{0}", which is replaced by the number.
			m_CurrentSpriteText.Text = LocalizationManager.Instance.GetString(m_LocDistanceUnit).Replace("{0}",(m_CurrentText));
		}
	}
	
	#endregion
}
