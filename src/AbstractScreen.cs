/*
 * Base screen with the same four-state machine as AbstractMoveButtonScreen, but here Preprocess
 * finishes on its first update. That update marks preprocessing done, applies the stored layer to
 * the whole hierarchy and moves straight to Intro. Awake caches the transform and GameObject and,
 * if no content is assigned, looks up a child named "Content". Start builds the state machine and
 * fetches the audio singleton. SetLayerScreen works at any time: before preprocessing it only
 * stores the layer for PreProcess to apply, and afterwards it applies it at once.
 */
using UnityEngine;
using DravatroExtensionMethods;

public class AbstractScreen : MonoBehaviour
{
	[HideInInspector] public Transform m_Transform;
	[HideInInspector] public GameObject m_RefGameObject;
	
	/*******************/
	/* PROTECTED */
	protected enum GameplayStates
	{
		Preprocess,
		Intro,
		Idle,
		Out
	}
	/* PUBLIC */
	public Camera mCamera;
	public Transform mContent;
	public Color mColor = Color.red;
	/*******************/
	protected int m_Layer = -1;
	/// <summary>
	/// Tells SetLayerScreen whether the hierarchy has already received its layer.
	/// </summary>
	private bool m_PreProcessEnd;
	/* PROTECTED */
	protected StateMachine m_ScreenStateMachine;
	protected FabricManagerExt m_AudioManager;
	
	protected virtual void OnDestroy()
	{
		mCamera = null;
		mContent = null;
		m_ScreenStateMachine = null;
	}

	[ContextMenu("Update")]
	protected virtual void Awake()
	{
		m_RefGameObject = gameObject;
		
		m_Transform = transform;

		if (mContent == null)
		{
			// FindChild matches a direct child by name and returns null when there is none, so
			// mContent can remain null.
			mContent = transform.FindChild("Content");
		}
	}
	protected virtual void Start()
	{
		InitScreenStateMachine();
		m_AudioManager = FabricManagerExt.Instance;
	}

	protected virtual void Update () 
	{
		//ESTO ES BASICO
		//ESTE ES EL UPDATE DE LA MAQUINA DE ESTADOS MEDIANTE LA QUE CONTROLAREMOS TODA LA PANTALLA		
		m_ScreenStateMachine.OnUpdate();		
	}

	
	public virtual void HideScreen()
	{
		gameObject.SetActive(false);		
	}
	public virtual void ShowScreen()
	{
		gameObject.SetActive(true);
	}
	public void SetLayerScreen(string i_Layer)
	{
		m_Layer = LayerMask.NameToLayer(i_Layer);
		// Before PreProcess the layer is only stored, since PreProcess will apply m_Layer to the
		// hierarchy itself.
		if (m_PreProcessEnd)
		{
			gameObject.SetLayerRecursively(m_Layer);
		}
	}
	
	
	/// <summary>
	/// Registered as the Preprocess UPDATE callback, so it runs on the first Update; an override
	/// that skips base stays in Preprocess unless it changes state itself.
	/// </summary>
	protected virtual void PreProcess()
	{
		m_PreProcessEnd = true;
		gameObject.SetLayerRecursively(m_Layer);
		m_ScreenStateMachine.SetState((int)GameplayStates.Intro);
	}
	protected virtual void StateIntroUpdate(){}
	protected virtual void StateOutUpdate(){}
	protected virtual void StateIdleUpdate(){}
	protected virtual void StateIntroEnter(){}
	protected virtual void StateOutEnter(){}
	protected virtual void StateIdleEnter(){}
	protected virtual void StateIntroExit(){}
	protected virtual void StateOutExit(){}
	protected virtual void StateIdleExit(){}
	protected virtual void ChangeCloseStatePreprocess(){}
	protected virtual void InitScreenStateMachine()
	{
		//creamos la máquina de estado
		m_ScreenStateMachine = new StateMachine();

		m_ScreenStateMachine.AddState((int)GameplayStates.Preprocess);
		m_ScreenStateMachine.AddState((int)GameplayStates.Intro);
		m_ScreenStateMachine.AddState((int)GameplayStates.Idle);
		m_ScreenStateMachine.AddState((int)GameplayStates.Out);

		//añadimos callbacks a los eestados
		m_ScreenStateMachine.AddCallback((int)GameplayStates.Preprocess, StateMachine.CallbackType.UPDATE, PreProcess);
		m_ScreenStateMachine.AddCallback((int)GameplayStates.Intro, StateMachine.CallbackType.LOAD, StateIntroEnter);
		m_ScreenStateMachine.AddCallback((int)GameplayStates.Intro, StateMachine.CallbackType.UPDATE, StateIntroUpdate);
		m_ScreenStateMachine.AddCallback((int)GameplayStates.Intro, StateMachine.CallbackType.UNLOAD, StateIntroExit);
		m_ScreenStateMachine.AddCallback((int)GameplayStates.Idle, StateMachine.CallbackType.LOAD, StateIdleEnter);
		m_ScreenStateMachine.AddCallback((int)GameplayStates.Idle, StateMachine.CallbackType.UPDATE, StateIdleUpdate);
		m_ScreenStateMachine.AddCallback((int)GameplayStates.Idle, StateMachine.CallbackType.UNLOAD, StateIdleExit);
		m_ScreenStateMachine.AddCallback((int)GameplayStates.Out, StateMachine.CallbackType.LOAD, StateOutEnter);
		m_ScreenStateMachine.AddCallback((int)GameplayStates.Out, StateMachine.CallbackType.UPDATE, StateOutUpdate);
		m_ScreenStateMachine.AddCallback((int)GameplayStates.Out, StateMachine.CallbackType.UNLOAD, StateOutExit);

		//establecemos que el estado inicial va a ser el preprocess
		m_ScreenStateMachine.SetState((int)GameplayStates.Preprocess);
	}
    /// <summary>
    /// Goes through FabricManagerExt.Instance rather than m_AudioManager, so it does not depend on
    /// Start having run.
    /// </summary>
    protected void PlayButtonSfx()
	{
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ui_dr_btn_clic);
	}
    protected void PlayBackButtonSfx()
	{
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.btn_back);
	}
}
