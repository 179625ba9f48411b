using UnityEngine;

/// <summary>
/// Manages timescale
/// </summary>
public class TimeManager : MonoBehaviour
{
	//Singleton
	public static TimeManager Instance
	{
		get { return m_Instance; }
	}
	
	//Record class
	public class TimescaleRecord
	{		
		public float m_Timescale = 1.0f; //New Timescale
		public bool m_IsProgressive; //If we want a smooth transition towards this timescale
		public float m_ProgressionLength; //The length of this transition
		public bool m_UseProgressionOnRestore; //If we want to use this progression on restore too, that is smooth in and out
		
		public TimescaleRecord ()
		{
		}
		
		//Sets a new record with default restore
		public void SetRecord (float i_Timescale, bool i_IsProgressive, float i_ProgressionLength)
		{
			SetRecord (i_Timescale, i_IsProgressive, i_ProgressionLength, false);
		}
		
		//Sets a new record
		public void SetRecord (float i_Timescale, bool i_IsProgressive, float i_ProgressionLength, bool i_UseProgressionOnRestore)
		{
			m_Timescale = i_Timescale;
			m_IsProgressive = i_IsProgressive;
			m_ProgressionLength = i_ProgressionLength;
			m_UseProgressionOnRestore = i_UseProgressionOnRestore;
		}
		
		/// <summary>
		/// Returns this instance.
		/// </summary>
		/// <returns>this instance.</returns>
		public TimescaleRecord GetRecord ()
		{
			return this;
		}
	}
	
	private int m_CurrentTimescaleIndex;
	
	/// <summary>
	/// Read once in Awake to size the ring. Changing it after Awake makes the modulo reads disagree
	/// with the array length.
	/// </summary>
	public int m_MaxRecordsToKeep = 4;
	/// <summary>
	/// Ring buffer of timescale settings. m_CurrentTimescaleIndex only grows, and every read
	/// reduces it modulo m_MaxRecordsToKeep, so older entries are overwritten silently.
	/// </summary>
	private TimescaleRecord[] m_TimescaleRecords;
	
	bool m_IsActiveProgression;
	float m_ProgressionTime;
	
	bool m_IsActiveDuration;
	float m_DurationTime;
	
	private static TimeManager m_Instance;
	
	void Awake ()
	{
		// A second instance keeps running with its own records but is not reachable through
		// Instance.
		if (m_Instance == null)
		{
			m_Instance = this;
		}
		else
		{
		}

		// Every slot starts at timescale 1 with no progression, so restoring further back than
		// anything set yields normal speed.
		m_TimescaleRecords = new TimescaleRecord[m_MaxRecordsToKeep];
		for (int i = 0; i < m_MaxRecordsToKeep; ++i)
		{
			m_TimescaleRecords[i] = new TimescaleRecord ();
			m_TimescaleRecords[i].SetRecord (1.0f, false, 0);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_IsActiveProgression)
		{
			//Update progression
			m_ProgressionTime = SetTimescaleProgressive (GetCurrentTimescale (), m_ProgressionTime);
			// Progression ends once elapsed completion reaches the current record's length. Only
			// then is the exact target written to Time.timeScale, to clear any lerp rounding.
			if (m_ProgressionTime >= GetCurrentRecord ().m_ProgressionLength)
			{
				//We are done and we have to save the current timescale and inactivate progression
				SaveCurrentTimescale ();
				m_IsActiveProgression = false;
			}
		}
		
		if (m_IsActiveDuration)
		{
			//Update duration time in unscaled time, independent from timescale changes
			m_DurationTime -= Time.unscaledDeltaTime;
			if (m_DurationTime <= 0.0f)
			{
				m_IsActiveDuration = false;
				// The timed change ends by stepping back one record, which pushes a new record
				// rather than rewinding the index.
				RestorePreviousTimescale (1);
			}
		}
		
	}
	
	void OnDestroy ()
	{
		for (int i=0; i<m_MaxRecordsToKeep; ++i)
		{
			m_TimescaleRecords [i] = null;
		}
		m_TimescaleRecords = null;
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}
	
	/// <summary>
	/// Gets the previous Timescale
	/// </summary>
	/// <returns>The previous timescale if it exists, current timescale if it doesn't.</returns>
	public float GetPreviousTimescale ()
	{
		return GetOldTimescale (1);
	}
	
	/// <summary>
	/// Gets the current timescale.
	/// </summary>
	/// <returns>The current timescale.</returns>
	public float GetCurrentTimescale ()
	{
		return m_TimescaleRecords [(m_CurrentTimescaleIndex) % m_MaxRecordsToKeep].m_Timescale;
	}
	
	/// <summary>
	/// Gets the a old timescale.
	/// </summary>
	/// <returns>The the timescale at current - i_IndexFromCurrent if it existst, current timescale if it doesn't.</returns>
	/// <param name="i_IndexFromCurrent">I index from current.</param>
	public float GetOldTimescale (int i_IndexFromCurrent)
	{
		// Offsets at or past the ring size are clamped to the oldest slot still held, so asking
		// for 10 back with 4 records reads 3 back.
		if (i_IndexFromCurrent >= m_MaxRecordsToKeep)
		{
			return GetOldTimescale (m_MaxRecordsToKeep - 1);
		}
		else if (i_IndexFromCurrent <= 0)
		{
			return GetCurrentTimescale ();
		}
		else
		{
			// Adding m_MaxRecordsToKeep before the second modulo keeps the index non-negative,
			// because C# % keeps the sign of the dividend. With 4 records, current index 1 and
			// offset 3 give (-2 % 4 + 4) % 4 = 2.
			return m_TimescaleRecords [((m_CurrentTimescaleIndex - i_IndexFromCurrent) % m_MaxRecordsToKeep + m_MaxRecordsToKeep) % m_MaxRecordsToKeep].m_Timescale;
		}
	}
	
	/// <summary>
	/// Multiplies the timescale.
	/// </summary>
	/// <param name="i_Factor">The Factor.</param>
	public void MultiplyTimescale (float i_Factor)
	{
		MultiplyTimescale (i_Factor, false, 0.0f);
	}
	
	/// <summary>
	/// Multiplies the timescale with smooth transition.
	/// </summary>
	/// <param name="i_Factor">The Factor.</param>
	/// <param name="i_IsProgressive">If set to <c>true</c> then the timescale is changed smoothly.</param>
	/// <param name="i_ProgressionLength">The progression length.</param>
	public void MultiplyTimescale (float i_Factor, bool i_IsProgressive, float i_ProgressionLength)
	{
		MultiplyTimescale (i_Factor, i_IsProgressive, i_ProgressionLength, 0.0f, false);
	}
	
	/// <summary>
	/// Multiplies the timescale with all options.
	/// </summary>
	/// <param name="i_Factor">The Factor.</param>
	/// <param name="i_IsProgressive">If set to <c>true</c> then the timescale is changed smoothly.</param>
	/// <param name="i_ProgressionLength">The progression length.</param>
	/// <param name="i_Duration">The duration before restoring timescale.</param>
	/// <param name="i_UseProgressionOnRestore">If set to <c>true</c> then the restore will be progressive too.</param>
	public void MultiplyTimescale (float i_Factor, bool i_IsProgressive, float i_ProgressionLength, float i_Duration, bool i_UseProgressionOnRestore)
	{
		// A factor of 1 records nothing. A factor of 0 goes through StopTime, which amounts to the
		// same SetTimescale call with 0.
		if (i_Factor != 1.0f)
		{
			if (i_Factor == 0.0f)
			{
				StopTime (i_IsProgressive, i_ProgressionLength, i_Duration, i_UseProgressionOnRestore);
			}
			else
			{
				SetTimescale (GetCurrentTimescale () * i_Factor, i_IsProgressive, i_ProgressionLength, i_Duration, i_UseProgressionOnRestore);
			}
		}
	}
	
	/// <summary>
	/// Multiplies the timescale.
	/// </summary>
	/// <param name="i_Factor">The Factor.</param>
	/// <param name="i_Duration">The duration until timescale must be restored.</param>
	public void MultiplyTimescale (float i_Factor, float i_Duration)
	{
		MultiplyTimescale (i_Factor, false, 0.0f, i_Duration, false);
	}
	
	/// <summary>
	/// Dynamically increase or decrease the timescale to get a smooth transition.
	/// </summary>
	/// <param name="i_DesiredTimescale">The desired timescale.</param>
	/// <param name="i_Completion">The Completion.</param>
	/// <returns>The new completion time.</returns>
	float SetTimescaleProgressive (float i_DesiredTimescale, float i_Completion)
	{
		// When already stopped toward zero, completion jumps to the end. When leaving zero, a small
		// 0.01 scale is forced and completion moves a fixed 0.1 per frame until the next branch can
		// take over.
		if (Time.timeScale == 0.0f)
		{
			if (i_DesiredTimescale == 0.0f)
			{
				return GetCurrentRecord ().m_ProgressionLength;
			}
			else
			{
				//Restore non-zero timescale from zero timescale
				Time.timeScale = 0.01f;
				return i_Completion + 0.1f;
			}

		}

		//Set to new timescale smoothly
		float timescale = Mathf.Lerp (GetPreviousTimescale (), i_DesiredTimescale, i_Completion / GetCurrentRecord ().m_ProgressionLength);

		// When heading to zero, the first non-positive lerp value ends the progression at once.
		// Completion 0 is excluded so a step that starts at zero still runs.
		if (i_Completion > 0.0f && timescale <= 0.0f)
		{
			//We are stopping timescale. So it is zero, progression is done
			Time.timeScale = 0.0f;
			return GetCurrentRecord ().m_ProgressionLength;
		}

		//Keep this timescale and increment completion
		Time.timeScale = timescale;		
		// Completion advances in real seconds, for the same reason as the duration countdown.
		return i_Completion + Time.unscaledDeltaTime;
	}
	
	/// <summary>
	/// Sets the timescale.
	/// </summary>
	/// <param name="i_NewTimescale">The New Timescale.</param>
	public void SetTimescale (float i_NewTimescale)
	{
		SetTimescale (i_NewTimescale, false, 0.0f);
	}
	
	/// <summary>
	/// Sets the timescale for a given amount of time.
	/// </summary>
	/// <param name="i_NewTimescale">The New Timescale.</param>
	/// <param name="i_Duration">The Duration.</param>
	public void SetTimescale (float i_NewTimescale, bool i_IsProgressive, float i_ProgressionLength, float i_Duration)
	{
		SetTimescale (i_NewTimescale, i_IsProgressive, i_ProgressionLength, i_Duration, false);
	}
	
	/// <summary>
	/// Sets the timescale for a given amount of time.
	/// </summary>
	/// <param name="i_NewTimescale">The New Timescale.</param>
	/// <param name="i_Duration">The Duration.</param>
	public void SetTimescale (float i_NewTimescale, float i_Duration)
	{
		SetTimescale (i_NewTimescale, false, 0.0f, i_Duration, false);
	}
	
	/// <summary>
	/// Sets the Timescale smoothly.
	/// </summary>
	/// <param name="i_NewTimescale">The New Timescale.</param>
	/// <param name="i_IsProgressive">If set to <c>true</c> i_IsProgressive.</param>
	/// <param name="i_ProgressionLength">The I progression length.</param>
	public void SetTimescale (float i_NewTimescale, bool i_IsProgressive, float i_ProgressionLength)
	{
		SetTimescale (i_NewTimescale, i_IsProgressive, i_ProgressionLength, 0.0f, false);
	}
	
	/// <summary>
	/// Sets the timescale with all options.
	/// </summary>
	/// <param name="i_NewTimescale">The New Timescale.</param>
	/// <param name="i_IsProgressive">If set to <c>true</c> then it will progress smoothly towards the new timescale.</param>
	/// <param name="i_ProgressionLength">The progression length.</param>
	/// <param name="i_Duration">If set greater than 0 then it will reset to the previous timescale after the given amount of time.</param>
	/// <param name="i_UseProgressionOnRestore">If set to <c>true</c> then the restore will take progression into acount too. This means that the restoration will be smooth in and smooth out and then restore the previous timescale.</param>
	public void SetTimescale (float i_NewTimescale, bool i_IsProgressive, float i_ProgressionLength, float i_Duration, bool i_UseProgressionOnRestore)
	{
		// A progressive change with no length becomes an instant change, which keeps division by a
		// zero length out of the lerp.
		if (i_IsProgressive && i_ProgressionLength <= 0.0f)
		{
			//Remove progression for instant timescale change
			SetTimescale (i_NewTimescale, false, 0.0f, i_Duration, i_UseProgressionOnRestore);
		}
		else if (i_Duration > 0.0f && i_Duration < i_ProgressionLength)
		{
			//The duration is less than the progression required. Therefore we need to make a progression to achieve the duration. To do this we simply use the duration twice
			SetTimescale (i_NewTimescale, i_IsProgressive, i_Duration, i_Duration, i_UseProgressionOnRestore);
		}
		else
		{
			//Create new Timescale record
			m_TimescaleRecords [(m_CurrentTimescaleIndex + 1) % m_MaxRecordsToKeep].SetRecord (i_NewTimescale, i_IsProgressive, i_ProgressionLength, i_UseProgressionOnRestore);
			
			//Since a new timescale is set we should set the new index
			m_CurrentTimescaleIndex++;
			
			if (!i_IsProgressive)
			{
				m_ProgressionTime = 0.0f;
				m_IsActiveProgression = false;
				SaveCurrentTimescale ();
			}
			else
			{
				m_ProgressionTime = 0.0f;
				m_IsActiveProgression = true;
			}
			
			// A non-positive duration leaves any running countdown untouched, so an earlier timed
			// change can still restore later.
			if (i_Duration > 0.0f)
			{
				//If a duration is set. Activate duration
				m_IsActiveDuration = true;
				m_DurationTime = i_Duration;
			}
		}
	}
	
	/// <summary>
	/// Restores an older timescale, using the current record's restore progression.
	/// </summary>
	/// <param name="i_IndexFromCurrent">How many records back from the current one.</param>
	public void RestorePreviousTimescale (int i_IndexFromCurrent)
	{
		// The restore is itself a new SetTimescale. It uses the ramp length of the record being
		// left and is progressive only if that record asked for progression on restore.
		SetTimescale (GetOldRecord (i_IndexFromCurrent).m_Timescale, GetCurrentRecord ().m_UseProgressionOnRestore, GetCurrentRecord ().m_ProgressionLength);
	}
	
	/// <summary>
	/// Restores the previous timescale.
	/// </summary>
	public void RestorePreviousTimescale ()
	{
		RestorePreviousTimescale (1);
	}
	
	/// <summary>
	/// Saves the current timescale.
	/// </summary>
	void SaveCurrentTimescale ()
	{
		Time.timeScale = GetCurrentTimescale ();
	}
	
	/// <summary>
	/// Stops the time.
	/// </summary>
	public void StopTime ()
	{
		StopTime (false, 0.0f, 0.0f, false);
	}
	
	/// <summary>
	/// Stops the time smoothly.
	/// </summary>
	/// <param name="i_IsProgressive">If set to <c>true</c> then it will progress smoothly towards the new timescale.</param>
	/// <param name="i_ProgressionLength">The progression length.</param>
	public void StopTime (bool i_IsProgressive, float i_ProgressionLength)
	{
		StopTime (i_IsProgressive, i_ProgressionLength, 0.0f, false);
	}
	
	/// <summary>
	/// Stops the time completely with all options.
	/// </summary>
	/// <param name="i_IsProgressive">If set to <c>true</c> then it will progress smoothly towards the new timescale.</param>
	/// <param name="i_ProgressionLength">The progression length.</param>
	/// <param name="i_Duration">If set greater than 0 then it will reset to the previous timescale after the given amount of time.</param>
	/// <param name="i_UseProgressionOnRestore">If set to <c>true</c> then the restore will take progression into acount too. This means that the restoration will be smooth in and smooth out and then restore the previous timescale.</param>
	public void StopTime (bool i_IsProgressive, float i_ProgressionLength, float i_Duration, bool i_UseProgressionOnRestore)
	{
		SetTimescale (0.0f, i_IsProgressive, i_ProgressionLength, i_Duration, i_UseProgressionOnRestore);
	}
	
	/// <summary>
	/// Stops the time for a given duration.
	/// </summary>
	/// <param name="i_Duration">The duration of stopping time.</param>
	public void StopTime (float i_Duration)
	{
		StopTime (false, 0.0f, i_Duration, false);
	}
	
	/// <summary>
	/// Resets the time.
	/// </summary>
	public void ResetTime ()
	{
		ResetTime (false, 0.0f, 0.0f, false);
	}
	
	/// <summary>
	/// Resets the time smoothly.
	/// </summary>
	/// <param name="i_IsProgressive">If set to <c>true</c> then it will progress smoothly towards the new timescale.</param>
	/// <param name="i_ProgressionLength">The progression length.</param>
	public void ResetTime (bool i_IsProgressive, float i_ProgressionLength)
	{
		ResetTime (i_IsProgressive, i_ProgressionLength, 0.0f, false);
	}
	
	/// <summary>
	/// Resets the time with all options.
	/// </summary>
	/// <param name="i_IsProgressive">If set to <c>true</c> then it will progress smoothly towards the new timescale.</param>
	/// <param name="i_ProgressionLength">The progression length.</param>
	/// <param name="i_Duration">If set greater than 0 then it will reset to the previous timescale after the given amount of time.</param>
	/// <param name="i_UseProgressionOnRestore">If set to <c>true</c> then the restore will take progression into acount too. This means that the restoration will be smooth in and smooth out and then restore the previous timescale.</param>
	public void ResetTime (bool i_IsProgressive, float i_ProgressionLength, float i_Duration, bool i_UseProgressionOnRestore)
	{
		SetTimescale (1.0f, i_IsProgressive, i_ProgressionLength, i_Duration, i_UseProgressionOnRestore);
	}
	
	/// <summary>
	/// Resets the time for a given duration.
	/// </summary>
	/// <param name="i_Duration">The duration of the reset timescale.</param>
	public void ResetTime (float i_Duration)
	{
		ResetTime (false, 0.0f, i_Duration, false);
	}
	
	/// <summary>
	/// Adds some timescale.
	/// </summary>
	/// <param name="i_ToAdd">I to add.</param>
	public void AddTimescale (float i_ToAdd)
	{
		AddTimescale (i_ToAdd, false, 0.0f, 0.0f, false);
	}
	
	/// <summary>
	/// Adds some timescale smoothly.
	/// </summary>
	/// <param name="i_ToAdd">I to add.</param>
	/// <param name="i_IsProgressive">If set to <c>true</c> then it will progress smoothly towards the new timescale.</param>
	/// <param name="i_ProgressionLength">The progression length.</param>
	public void AddTimescale (float i_ToAdd, bool i_IsProgressive, float i_ProgressionLength)
	{
		AddTimescale (i_ToAdd, i_IsProgressive, i_ProgressionLength, 0.0f, false);
	}
	
	/// <summary>
	/// Adds the timescale with all options.
	/// </summary>
	/// <param name="i_ToAdd">I to add.</param>
	/// <param name="i_IsProgressive">If set to <c>true</c> then it will progress smoothly towards the new timescale.</param>
	/// <param name="i_ProgressionLength">The progression length.</param>
	/// <param name="i_Duration">The duration before restoring timescale.</param>
	/// <param name="i_UseProgressionOnRestore">If set to <c>true</c> then the restore will take progression into acount too. This means that the restoration will be smooth in and smooth out and then restore the previous timescale.</param>
	public void AddTimescale (float i_ToAdd, bool i_IsProgressive, float i_ProgressionLength, float i_Duration, bool i_UseProgressionOnRestore)
	{
		SetTimescale (GetCurrentTimescale () + i_ToAdd, i_IsProgressive, i_ProgressionLength, i_Duration, i_UseProgressionOnRestore);
	}
	
	/// <summary>
	/// Adds the timescale for the given duration.
	/// </summary>
	/// <param name="i_ToAdd">I to add.</param>
	/// <param name="i_Duration">The duration.</param>
	public void AddTimescale (float i_ToAdd, float i_Duration)
	{
		AddTimescale (i_ToAdd, false, 0.0f, i_Duration, false);
	}
	
	/// <summary>
	/// Gets the current record.
	/// </summary>
	/// <returns>The record at current index.</returns>
	TimescaleRecord GetCurrentRecord ()
	{
		return m_TimescaleRecords [(m_CurrentTimescaleIndex) % m_MaxRecordsToKeep].GetRecord ();
	}
	
	/// <summary>
	/// Gets the a old record.
	/// </summary>
	/// <returns>The the record at current - i_IndexFromCurrent if it existst, current record if it doesn't.</returns>
	/// <param name="i_IndexFromCurrent">I index from current.</param>
	TimescaleRecord GetOldRecord (int i_IndexFromCurrent)
	{
		// Clamped like GetOldTimescale, so an offset past the ring size returns the oldest record
		// held rather than wrapping onto newer ones.
		if (i_IndexFromCurrent >= m_MaxRecordsToKeep)
		{
			return GetOldRecord (m_MaxRecordsToKeep - 1);
		}
		else if (i_IndexFromCurrent <= 0)
		{
			return GetCurrentRecord ();
		}
		else
		{
			// Same wrap-around as GetOldTimescale: with 4 records, current index 0 and offset 1
			// give (-1 % 4 + 4) % 4 = 3.
			return m_TimescaleRecords [((m_CurrentTimescaleIndex - i_IndexFromCurrent) % m_MaxRecordsToKeep + m_MaxRecordsToKeep) % m_MaxRecordsToKeep].GetRecord ();
		}
	}
	
	/// <summary>
	/// Gets the previous record.
	/// </summary>
	/// <returns>The previous record if it exists, current record if it doesn't.</returns>
	TimescaleRecord GetPreviousRecord ()
	{
		return GetOldRecord (1);
	}
}
