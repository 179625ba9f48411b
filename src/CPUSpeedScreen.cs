/*
 * Benchmarks the device to pick CPU and GPU quality. Intro spawns mInstanceCount copies of
 * mTestPrefab in a row along z, then goes straight to Idle. Idle skips a few warm-up frames, times
 * a fixed number of frames with realtimeSinceStartup, and rates the CPU against mFastTime and
 * mMediumTime. The average from CalculateFPS then sets GPU quality to high if it reaches
 * mFpsToReach. Otherwise LOD is lowered, and after a two-second wait a second check chooses medium
 * or low. Out destroys the spawned objects and loads mNextScreen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CPUSpeedScreen : BaseScreen
{
	public GameObject mTestPrefab;
	public CalculateFPS m_CalculateScript;
	public int mInstanceCount = 100;
	public float mFastTime;
	public float mMediumTime;
	public float mFpsToReach;
	public ApplicationConfig.SCREEN mNextScreen;
	public SpriteText mProcessText;
	bool bFirstInit = true;
	float mStartChrono;
	float mEndChrono;
	float mProcessTime;
	Vector3 mRefPosition;
	Quaternion mQuat;
	List<Transform> oShereList = new List<Transform>();
	int mQualityCounter;
	float mLastFps;
	bool mNextLodIteration;
	int nFrameBeforeStart = 5;
	int nFrameToAchieve = 5;
	int nActualFrame = 0;	
	bool bHaveCoolDown = false;

	protected override void Awake ()
	{
		base.Awake ();
		mRefPosition = transform.position;
		mProcessTime = 0;
		mRefPosition.z -= 10;
		mQuat = Quaternion.identity;
	}

	protected override void StateIntroEnter ()
	{
		FillWithObjects();
		m_ScreenStateMachine.SetState((int)GameplayStates.Idle);
	}

	protected override void StateIdleUpdate ()
	{
		nActualFrame++;

		// With nFrameBeforeStart 5 the chrono starts on the sixth Idle frame and the counter
		// restarts; with nFrameToAchieve 5 the measurement ends six frames later.
		if(nActualFrame > nFrameBeforeStart && bHaveCoolDown == false)
		{
			bHaveCoolDown = true;
			nActualFrame = 0;
			mStartChrono = Time.realtimeSinceStartup;
		}		

		if(bHaveCoolDown && nActualFrame > nFrameToAchieve)
		{
			if(bFirstInit)
			{
				// Zero means not yet measured, so the timing is taken once even when the method
				// returns early on later frames.
				if(mEndChrono == 0)
				{
					mEndChrono = Time.realtimeSinceStartup;
					mProcessTime = mEndChrono - mStartChrono;
					// Stored in milliseconds: a measured 0.05 s becomes 50.
					QualityManager.Instance.TimeProcess = mProcessTime * 1000;
					mProcessText.Text = "Process Time : " + mProcessTime;
				}
				
				if(m_CalculateScript.lastThreeFps[0] == 0 || m_CalculateScript.lastThreeFps[1] == 0 ||  m_CalculateScript.lastThreeFps[2] == 0)
				{
					// Returning before bFirstInit is cleared retries the whole rating on the next
					// frame until all three FPS readings are nonzero.
					return;
				}
				//set Quality by TIME
				if(mProcessTime <= mFastTime)
				{
					QualityManager.Instance.CurrentCPUQuality = QualityManager.CPUQualitySet.highQuality;
				}
				else if(mProcessTime <= mMediumTime)
				{
					QualityManager.Instance.CurrentCPUQuality = QualityManager.CPUQualitySet.mediumQuality;
				}
				else
				{
					QualityManager.Instance.CurrentCPUQuality = QualityManager.CPUQualitySet.lowQuality;
				}
				
				if(m_CalculateScript.averagefps >= mFpsToReach)
				{
					
					QualityManager.Instance.CurrentGPUQuality = QualityManager.GPUQualitySet.highQuality;
					QualityManager.Instance.SetShaderLevel();
					m_ScreenStateMachine.SetState((int)GameplayStates.Out);	
				}
				else
				{
					mNextLodIteration = true;
					mLastFps = m_CalculateScript.averagefps;
				}
				bFirstInit = false;
			}
			else if(mProcessTime != 0 && mNextLodIteration)
			{
	
				// mQualityCounter starts at 0, so the first pass skips the switch, lowers LOD,
				// sets medium and starts Wait. The pass after Wait hits case 1, picks medium or
				// low from the new average and moves to Out.
				switch(mQualityCounter)
				{
				case 1:
					if(m_CalculateScript.averagefps >= mFpsToReach)
					{
						QualityManager.Instance.CurrentGPUQuality = QualityManager.GPUQualitySet.mediumQuality;
					}
					else
					{
						QualityManager.Instance.CurrentGPUQuality = QualityManager.GPUQualitySet.lowQuality;
					}
					m_ScreenStateMachine.SetState((int)GameplayStates.Out);
					break;
				}
				
				mNextLodIteration = false;
				if(mQualityCounter < 1)
				{
					ReduceLOD(100);
					// Provisional value; the case 1 check after the wait may replace it with low.
					QualityManager.Instance.CurrentGPUQuality = QualityManager.GPUQualitySet.mediumQuality;
				}
				mQualityCounter ++;
				m_CalculateScript.Reset();
				StartCoroutine("Wait");
			}
		}

	}

	protected override void StateOutEnter ()
	{
		DestroyAll();
		ApplicationManager.Instance.LoadScreen(mNextScreen);
	}

	public void DestroyAll ()
	{
		foreach( Transform transf in oShereList)
		{
			Object.Destroy(transf.gameObject);
		}
		oShereList = null;
	}
	public void ReduceLOD(int i_Value)
	{
		foreach(Transform transf in oShereList)
		{
			LODQuality ld_Ref = transf.gameObject.GetComponent<LODQuality>();
			if(ld_Ref != null)
			{
				// Each LOD component has i_Value subtracted from its current level; objects
				// without one are skipped.
				ld_Ref.SetLOD(ld_Ref.m_CurrentLOD - i_Value);
			}
		}
	}


	void FillWithObjects()
	{
		for(int index = 0; index < mInstanceCount; index++)
		{
			Object instance = Instantiate(mTestPrefab, mRefPosition, mQuat);
			oShereList.Add((instance as GameObject).transform);
			// Rows start 10 units behind the screen (set in Awake) and step 0.2: 100 instances
			// span z-10 to z+9.8. mRefPosition keeps advancing, so a second fill would continue
			// the row.
			mRefPosition.z += .2f;
		}
	}		
	/// <summary>
	/// Re-arms the next LOD check two seconds after the counter and FPS script are reset.
	/// </summary>
	IEnumerator Wait()
	{
		yield return new WaitForSeconds(2f);
		mNextLodIteration = true;
	}
}
