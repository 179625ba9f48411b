/*
 * Base for screens whose buttons slide in and out. Start builds a four-state machine (Preprocess,
 * Intro, Idle, Out), and Update drives it every frame. Button movers add themselves through
 * RegisterButton. Entering Intro or Out resets the moved counter and asks every registered mover
 * to transition. Each mover then reports back through RegisterTransitionDone. When the count
 * matches, an intro runs the camera hook and switches to Idle, while an outro broadcasts
 * StartTransitionIn. PreProcess is empty here, so leaving Preprocess needs an override or a call
 * to AskTransitionIn.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AbstractMoveButtonScreen: MonoBehaviour
{
	/******************/
	/* PROTECTED */
	protected enum GameplayStates
	{
		Preprocess,
		Intro,
		Idle,
		Out
	}
	
	protected List<StyleSheetMover> m_buttonList = new List<StyleSheetMover> ();
	/// <summary>
	/// Mirrors m_buttonList.Count; only RegisterButton changes it, and the Enter loops iterate up
	/// to this value.
	/// </summary>
	protected int m_buttonCount = 0;
	/// <summary>
	/// Completion reports since the last Intro or Out enter; compared with m_buttonCount to detect
	/// that every button has finished.
	/// </summary>
	protected int m_buttonMoved = 0;
	/// <summary>
	/// True only while an intro waits for its buttons; cleared by the last report so later reports
	/// cannot switch to Idle again.
	/// </summary>
	protected bool m_transitionButton = false;
	protected bool m_transitionButtonOut = false;
	protected StateMachine m_ScreenStateMachine;
	protected FabricManagerExt m_AudioManager;
	/* PUBLIC */
	public Color mColor = Color.red;
	public Camera mCamera;
	public Transform mContent;
	
	
	protected virtual void OnDestroy()
	{
		mCamera = null;
		mContent = null;
		m_ScreenStateMachine = null;
	}
	/// <summary>
	/// The state machine exists only after Start, so AskTransitionIn or AskTransitionOut called
	/// earlier would dereference a null m_ScreenStateMachine.
	/// </summary>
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
	protected void OnEnable()
	{
	}
	protected void OnDisable()
	{	
	}

	protected virtual void ChangeCameraOnLoad()
	{
	}	
	protected virtual void PreProcess()
	{
	}

	protected virtual void StateIntroUpdate(){}
	protected virtual void StateOutUpdate(){}
	protected virtual void StateIdleUpdate(){}
	protected virtual void StateIntroEnter(){
		m_transitionButton = true;
		// Reset before asking so completions from a previous transition are not counted toward
		// this one.
		m_buttonMoved = 0;
		for(int index = 0; index < m_buttonCount; index++ )
		{
			m_buttonList[index].askTransition();
		}
	}
	protected virtual void StateOutEnter(){
		m_transitionButtonOut = true;
		m_buttonMoved = 0;	
		for(int index = 0; index < m_buttonCount; index++ )
		{
			m_buttonList[index].askTransition();
		}
	}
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
	public virtual void AskTransitionIn()
	{
		m_ScreenStateMachine.SetState((int)GameplayStates.Intro);
	}
	public virtual void AskTransitionOut()
	{
		m_ScreenStateMachine.SetState((int)GameplayStates.Out);
	}
	public virtual void RegisterTransitionDone()
	{		
		m_buttonMoved++;
		// Equality rather than greater-or-equal means only the report that reaches the count acts;
		// with 3 buttons the third call switches to Idle, and a fourth finds both flags cleared
		// and does nothing.
		if (m_transitionButton && m_buttonCount == m_buttonMoved)
		{
			// The camera hook runs before the state change to Idle.
			ChangeCameraOnLoad();	
			m_transitionButton = false;
			m_ScreenStateMachine.SetState((int)GameplayStates.Idle);
		}
		else if(m_transitionButtonOut && m_buttonCount == m_buttonMoved)
		{
			// An outro does not change this screen's state; it only broadcasts so that another
			// part of the application can start its transition in.
			Messenger.Broadcast(ApplicationConfig.MESSAGE.StartTransitionIn.ToString());
			m_transitionButtonOut = false;
		}
	}
	/// <summary>
	/// No duplicate check: registering the same mover twice asks it twice and expects two reports
	/// from it.
	/// </summary>
	public virtual void RegisterButton(StyleSheetMover i_SSMover)
	{
		m_buttonList.Add(i_SSMover);
		m_buttonCount++;
	}
    protected void PlayButtonSfx()
	{
		m_AudioManager.PlaySFX_2D(FabricManagerExt.SoundEvent.ui_wcisc_btn);
	}
}
