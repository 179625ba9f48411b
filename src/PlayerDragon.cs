/*
 * State machine for the player dragon, built on BaseCharacter. Awake binds animator parameters to
 * states, adds timed transitions and finds the state components on the same object. Init rebuilds
 * the animator list as dragon then hero, makes Spawn the default state and registers the dragon
 * for taps. PlayerCharacter drives hits through SetStateHurt, LateUpdate moves from Idle to Attack
 * on a slash, and turn ratios from PlayerCharacter.CallbackAngle go to the Turn parameter.
 */
using UnityEngine;
using System;


public class PlayerDragon : BaseCharacter
{
    public GameObject mDragonHead;
    public GameObject mDragonRoot;

    public GameObject mHeroPrefab;
    public Transform mHeroSeat;

    private PlayerHurt mPlayerHurt;
    private PlayerAttack mPlayerAttack;
    private PlayerDeath mPlayerDeath;
    private PlayerSpawn mPlayerSpawn;

    private GameObject mHero;

    [HideInInspector]
    public PlayerState m_CurrentState;

    /// <summary>
    /// These values are cast to int for GetCurrentState and SetState and cast back in
    /// OnStateChange, so they must stay in step with those calls.
    /// </summary>
    public enum PlayerState
    {
        Idle = 0,
        Hurt = 1,
        Attack = 2,
        Death = 3,
        Spawn = 4,
        Respawn = 5,
        MenuIdle = 6,
    };

    private const string SCRIPT_PREFIX = "Player";

    public Animator DragonAnimator
    {
        get
        {
            // Index 0 is the dragon and index 1 the hero, in the order Init adds them, so
            // HeroAnimator needs Init to have run.
            return m_Animator[0];
        }
    }

    public Animator HeroAnimator
    {
        get
        {
            return m_Animator[1];
        }
    }

    public bool IsDead
    {
        get
        {
            // Respawn also counts as dead, so PlayerCharacter ignores hits and stops regeneration
            // while the dragon is in it.
            return GetCurrentState() == (int)PlayerState.Death || GetCurrentState() == (int)PlayerState.Respawn;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        SetScriptPrefix(SCRIPT_PREFIX);

        // Respawn is not in this list.
        BindAnimatorParametersToStates(new Enum[] { PlayerState.Spawn,
                                                    PlayerState.Idle,
                                                    PlayerState.Hurt,
                                                    PlayerState.Attack,
                                                    PlayerState.Death,
                                                    PlayerState.MenuIdle });

        // Each timed state leaves once its component's mDuration has passed, and TimedState takes
        // that from the clip length when a clip is set; Death leads to Respawn rather than Idle.
        AddTransition(PlayerState.Hurt, PlayerState.Idle, () =>
        {
            return mPlayerHurt.TimeSinceEnter > mPlayerHurt.mDuration;
        });

        AddTransition(PlayerState.Attack, PlayerState.Idle, () =>
        {
            return mPlayerAttack.TimeSinceEnter > mPlayerAttack.mDuration;
        });

        AddTransition(PlayerState.Death, PlayerState.Respawn, () =>
        {
            return mPlayerDeath.TimeSinceEnter > mPlayerDeath.mDuration;
        });

        AddTransition(PlayerState.Spawn, PlayerState.Idle, () =>
        {
            return mPlayerSpawn.TimeSinceEnter > mPlayerSpawn.mDuration;
        });

        // Until Init runs, the list holds only the first Animator found in the children.
        m_Animator.Add(GetComponentInChildren<Animator>());

        // The state components must be on the same object; the transition lambdas read these
        // fields only when they are evaluated.
        mPlayerHurt = GetComponent<PlayerHurt>();
        mPlayerAttack = GetComponent<PlayerAttack>();
        mPlayerDeath = GetComponent<PlayerDeath>();
        mPlayerSpawn = GetComponent<PlayerSpawn>();
    }

    protected override void Start()
    {
        base.Start();
        // Subscribed here and removed in OnDestroy.
        PlayerCharacter.CallbackAngle += new Callback<float>(SetAngle);
    }

    public void Restart()
    {
        SetState((int)PlayerState.Spawn, true);
    }

	protected override void Update()
	{
		base.Update();
	}

    private void LateUpdate()
    {
        CheckAttack();
    }

    /// <summary>
    /// Called from PlayerCharacter.InitHero once the hero exists, since the hero's animator is read
    /// from CurrentUserManager.HeroScript.
    /// </summary>
    public void Init(Callback i_CallbackActivate = null)
    {
        m_Animator.Clear();

        // Create Dragon, first animator
        m_Animator.Add(m_CurrentAnimator);

        // Create Hero, second animator
        m_Animator.Add(CurrentUserManager.Instance.HeroScript.m_CurrentAnimator);

        if (i_CallbackActivate != null)
        {
            i_CallbackActivate();
        }

        SetDefaultState(PlayerState.Spawn);

        // The tap registration lets a tap reach HandleTapHit, which fires the ultimate.
        InputDetectionManager.Instance.AddTapObject(this);
    }

    protected override void OnDestroy()
    {
        if (InputDetectionManager.Instance != null)
        {
            InputDetectionManager.Instance.RemoveTapObject(this);
        }

        PlayerCharacter.CallbackAngle -= new Callback<float>(SetAngle);
        base.OnDestroy();
    }

    public override void HandleTapHit(int i_Damage)
    {
        // A tap on the dragon fires the ultimate before the base tap handling runs.
        PlayerCharacter.Instance.UseUltimateAttack();

        base.HandleTapHit(i_Damage);
    }

    public void SetStateHurt()
    {
        // Reads the HP that HandleHit has already lowered: above 0 gives Hurt, and 0 or less gives
        // Death.
        if (CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp > 0)
        {
            SetState((int)PlayerState.Hurt, false);
        }
        else
        {
            SetState((int)PlayerState.Death, false);
        }
    }
    
    public void SetStateMenu()
    {
        SetDefaultState(PlayerState.MenuIdle);
    }    

    private void SetAngle(float i_Angle)
    {
        AnimatorsSetFloat("Turn", i_Angle);
    }

    private void CheckAttack()
    {
        // An attack starts only from Idle, with input unlocked and a slash detected by
        // InputDetectionManager.
        if (
            GetCurrentState() == (int)PlayerState.Idle &&
            !PlayerCharacter.Instance.InputLocked &&
            InputDetectionManager.Instance.StateSlash
            )
        {
            SetState((int)PlayerState.Attack, false);
        }
        
    }

    protected override void OnStateChange(int i_From, int i_To)
    {
        // Keeps the enum form of the state for code that reads m_CurrentState.
        m_CurrentState = (PlayerState)i_To;
    }
}
