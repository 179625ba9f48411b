using UnityEngine;

/// <summary>
/// This is one mission goal row: a checkbox, a description and a coin reward.
/// </summary>
public class GoalDisplay : MonoBehaviour 
{
	#region ATTRIBUTES

	public PackedSprite m_Checkbox;
	
	public SpriteText m_TextDescription;
	
	public SpriteText m_TextReward;
	
	/// <summary>
	/// This is built once from ApplicationConfig.m_Coin. "{0}" becomes the reward, so 50 gives "50
	/// " followed by the coin text.
	/// </summary>
	public static string m_LocReward = "{0} "+ApplicationConfig.m_Coin;
	
	
	private string m_Description = null;
	
	private int m_Reward = 0;
	
	private bool m_Complete = false;

	private bool m_Achieved = false;

	private bool m_Hide = false;

	/// <summary>
	/// Id Goal
	/// </summary>
	private int m_ID = -1;

	#region Events

	/// <summary>
	/// Event called on Goal anim complete.
	/// </summary>
	private static event Callback<int> m_CallbackGoalAnimComplete = null;

	/// <summary>
	/// Event called on Goal anim complete.
	/// </summary>
	public static event Callback<int> CallbackGoalAnimComplete
	{
		// The event is static, so one handler receives the IDs of every row.
		add
		{
			m_CallbackGoalAnimComplete += value;
		}
		remove
		{
			m_CallbackGoalAnimComplete -= value;
		}
	}

	#endregion

	#endregion

	#region OVERRIDE
	// Destroy
	private void OnDestroy()
	{
		m_Checkbox = null;
		
		m_TextDescription = null;
		
		m_TextReward = null;
		
	}
	
	
	
	// Awake
	private void Awake()
	{
		
	}
	
	// Use this for initialization
	private void Start () {
		
	}
	#endregion
	
	#region PUBLIC METHODS

	/// <summary>
	/// Inits the goal.
	/// </summary>
	/// <param name="i_Description">I description.</param>
	/// <param name="i_Reward">I reward.</param>
	/// <param name="i_Complete">If set to <c>true</c> i_ complete.</param>
	/// <param name="_id">Identifier.</param>
	public void InitGoal(string i_Description, int i_Reward, bool i_Complete,int _id)
	{
		m_Description = i_Description;
		m_Reward = i_Reward;
		m_Complete = i_Complete;
		// UpdateInfos uses this ID to query MissionManager. It stays -1 until InitGoal runs.
		m_ID = _id;
		// InitGoal always clears achieved and hidden, so the row shows and can show a reward.
		m_Achieved = false;
		m_Hide = false;
		ShowInfos();
		
	}

	/// <summary>
	/// Inits the goal complete.
	/// </summary>
	/// <param name="i_Description">Description.</param>
	/// <param name="i_Hide">If set to <c>true</c> i_ hide.</param>
	public void InitCompleteGoal(string i_Description, bool i_Hide)
	{
		m_Description = i_Description;
		// Reward and ID keep their earlier values. If i_Hide is true, ShowInfos deactivates the
		// GameObject.
		m_Complete = true;
		m_Achieved = true;
		m_Hide = i_Hide;
		ShowInfos();
		
	}

	/// <summary>
	/// Shows the infos.
	/// </summary>
	private void ShowInfos()
	{
		if (m_Hide == false)
		{
			gameObject.SetActive(true);
			if (m_Complete)
			{
				m_Checkbox.PlayAnim("ON");
			}else{
				m_Checkbox.PlayAnim("OFF");
			}

			m_TextDescription.Text = m_Description;
			// Only goals that are not yet achieved and have a reward above zero show reward text.
			if (m_Achieved == false && m_Reward > 0)
			{
				m_TextReward.Text = m_LocReward.Replace("{0}", m_Reward.ToString());
			}else{
				m_TextReward.Text = string.Empty;	
			}
		}else{
			gameObject.SetActive(false);
		}

	}
	
	/// <summary>
	/// Updates the infos.
	/// After Animation
	/// </summary>
	private void UpdateInfos()
	{

		// This call runs before the reads below, so any change it makes appears in the rebuilt
		// row.
		MissionManager.Instance.CheckIfMissionNewlyUnlocked(m_ID);
		string description = MissionManager.Instance.GetMissionDescription(m_ID);
		if (MissionManager.Instance.GetMissionShowProgress(m_ID) == true)
			description += " " + MissionManager.Instance.GetMissionTextProgress(m_ID);
		InitGoal(description,MissionManager.Instance.GetReward(m_ID),MissionManager.Instance.GetMissionComplete(m_ID),m_ID);

		// Listeners are told only after the row has been rebuilt.
		if (m_CallbackGoalAnimComplete != null)
			m_CallbackGoalAnimComplete(m_ID);
	}
	
	#endregion
}
