/*
 * Runs the player side of a level. It keeps health and power on CurrentUserManager's current hero
 * and coins in a field, and reports each change through static events and the Messenger. Start
 * chains asynchronous loads: GetObjectDragon calls InitDragon, which requests GetObjectHero, which
 * calls InitHero, which calls the dragon's Init. Update regenerates health and power, and
 * LateUpdate adds up distance, spawns environments and sends the turn ratio; both skip their work
 * until the dragon script is set. Trail hits and taps go to their targets with the hero's attack,
 * and enemy hits go through HandleHit.
 */
using UnityEngine;

public class PlayerCharacter : MonoBehaviour
{
    /// <summary>
    /// Each public event only forwards add and remove to a private backing event, so outside code
    /// can subscribe but only this class can raise it.
    /// </summary>
    public static event Callback<float> HealthChanged
    {
        add
        {
            m_CallBackHealthChanged += value;
        }
        remove
        {
            m_CallBackHealthChanged -= value;
        }
    }

    /// <summary>
    /// Raised by the HealthR setter that UpdateRegen uses, so regeneration reaches listeners apart
    /// from HealthChanged.
    /// </summary>
    public static event Callback<float> HealthReg
    {
        add
        {
            m_CallBackHealthRegen += value;
        }
        remove
        {
            m_CallBackHealthRegen -= value;
        }
    }

    public static event Callback<float> PowerChanged
    {
        add
        {
            m_CallBackPowerChanged += value;
        }
        remove
        {
            m_CallBackPowerChanged -= value;
        }
    }

    /// <summary>
    /// Carries the new coin total, not the amount that was added.
    /// </summary>
    public static event Callback<int> CoinEarnedChanged
    {
        add
        {
            m_CallBackCoinEarnedChanged += value;
        }
        remove
        {
            m_CallBackCoinEarnedChanged -= value;
        }
    }

    /// <summary>
    /// Carries the smoothed turn ratio from UpdateAnimations, which PlayerDragon writes to the Turn
    /// animator parameter.
    /// </summary>
    public static event Callback<float> CallbackAngle
    {
        add
        {
            m_CallBackAngle += value;
        }
        remove
        {
            m_CallBackAngle -= value;
        }
    }

	/// <summary>
	/// Moves the player along the spline; its move distance, spline position and turn angles feed
	/// the LateUpdate work.
	/// </summary>
	public FollowSpline mFollowSplineScript;
    /// <summary>
    /// Assigned in InitDragon from the loaded dragon, and Update and LateUpdate do nothing while it
    /// is null.
    /// </summary>
    public PlayerDragon m_ScriptPlayerDragon;

    /// <summary>
    /// Only element 0 is read, as the fallback in GetHurtDeathFXName.
    /// </summary>
    public GameObject[] mFXHurtDeath;
    public GameObject mHurtPlane;
    public string mFXHurtAnim;
    public string mFXDeathAnim;

    public string[] mDragonName;

    /// <summary>
    /// Indexed by the hero's Nation cast to int, so the array order must follow that enum.
    /// </summary>
    public GameObject[] mUltimateFXPlayerObj;
    public string mUltimateFXPlayerAnimOn;

    public HUDUltimateAttack mHUDUltimateAttack;

    /// <summary>
    /// Latch for environment generation: it is cleared after one environment is generated on a
    /// spline and set again once the spline position reads below 0.25.
    /// </summary>
    private bool mPlayerCanGenerateNextEnv;
    private bool m_HasBeenHitThisLevel;
    /// <summary>
    /// Cached from MissionManager in Start and Restart, so the per-frame distance notification is
    /// skipped when no fly mission is available.
    /// </summary>
    private bool m_CheckForFlyingMission;

    private static PlayerCharacter mInstance = null;
    private GameObject mHero;

    private int m_CoinEarned;
    /// <summary>
    /// While false, HandleHit lowers health; when true, a hit still shakes the camera and plays the
    /// hurt state.
    /// </summary>
    private bool m_GodModOn;

    private static event Callback<float> m_CallBackHealthChanged;
    private static event Callback<float> m_CallBackHealthRegen;
    private static event Callback<float> m_CallBackPowerChanged;
    private static event Callback<int> m_CallBackCoinEarnedChanged;
    private static event Callback<float> m_CallBackAngle;

    private CameraShake m_CamShake;
    private GameObject mCurUlitmatePlayerFX;

    private bool mIsInvincible;

    /// <summary>
    /// Read by ObjectHit, ObjectTap and PlayerDragon.CheckAttack, and cleared by UnlockInput.
    /// </summary>
    private bool mInputLocked;
    public bool InputLocked
    {
        get
        {
            return mInputLocked;
        }
        set
        {
            mInputLocked = value;
        }
    }

    public GameObject Hero
    {
        get
        {
            return mHero;
        }
    }

    public static PlayerCharacter Instance
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Health is stored on the current hero in CurrentUserManager, not in this class.
    /// </summary>
    public float Health
    {
        get
        {
            return CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp;
        }

        set
        {
            // Assigning the value already stored does nothing, so no event fires.
            if (CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp != value)
            {
                // Only the upper bound is enforced, so a result at or below zero is stored as is,
                // and PlayerDragon.SetStateHurt treats that as death.
                CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp = Mathf.Min(value, CurrentUserManager.Instance.CurrentHero.BaseStat.Hp);
                // Ratio for listeners: 50 HP of a 200 HP base gives 0.25.
                float progress = CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp / CurrentUserManager.Instance.CurrentHero.BaseStat.Hp;
                m_CallBackHealthChanged(progress);
            }
        }
    }

    /// <summary>
    /// Like Health, but without the upper clamp, and it raises HealthReg instead of HealthChanged.
    /// </summary>
    public float HealthR
    {
        get
        {
            return CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp;
        }

        set
        {
            if (CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp != value)
            {
                CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp = value;
                float progress = CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp / CurrentUserManager.Instance.CurrentHero.BaseStat.Hp;
                m_CallBackHealthRegen(progress);
            }
        }
    }

    public float HealthRegen
    {
        get
        {
            return CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp;
        }

        set
        {
            // Clamped between 0 and the base value, and HealthChanged fires even when the value
            // does not change.
            CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp = Mathf.Clamp(value, 0, CurrentUserManager.Instance.CurrentHero.BaseStat.Hp);
            m_CallBackHealthChanged(CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp / CurrentUserManager.Instance.CurrentHero.BaseStat.Hp);
        }
    }

    public bool IsHealthFull
    {
        get
        {
            // Uses >=, so HP at or above the base stops regeneration in UpdateRegen.
            return CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp >= CurrentUserManager.Instance.CurrentHero.BaseStat.Hp;
        }
    }

    public bool HasBeenHitThisLevel
    {
        get
        {
            return m_HasBeenHitThisLevel;
        }

        set
        {
            m_HasBeenHitThisLevel = value;
        }
    }

    public float Power
    {
        get
        {
            return CurrentUserManager.Instance.CurrentHero.CurrentStat.Power;
        }

        set
        {
            // Clamped from 0 to the base power, so regeneration cannot push it past full.
            CurrentUserManager.Instance.CurrentHero.CurrentStat.Power = Mathf.Clamp(value, 0, CurrentUserManager.Instance.CurrentHero.BaseStat.Power);

            // Listeners get the ratio: 30 power of a 120 base gives 0.25.
            if (m_CallBackPowerChanged != null)
            {
                m_CallBackPowerChanged(CurrentUserManager.Instance.CurrentHero.CurrentStat.Power / CurrentUserManager.Instance.CurrentHero.BaseStat.Power);
            }
            // The HUD's ult bar and charge-up effect hear the ratio through the Messenger.
            Messenger.Broadcast("OnUpdatedPower", CurrentUserManager.Instance.CurrentHero.CurrentStat.Power / CurrentUserManager.Instance.CurrentHero.BaseStat.Power);
        }
    }
    
    public bool IsDead
    {
        get
        {
            // Asks the dragon's state machine, where both Death and Respawn count as dead.
            return m_ScriptPlayerDragon.IsDead;
        }
    }

    public bool IsPowerFull
    {
        get
        {
            return CurrentUserManager.Instance.CurrentHero.CurrentStat.Power >= CurrentUserManager.Instance.CurrentHero.BaseStat.Power;
        }
    }

    public int CoinEarned
    {
        get
        {
            return m_CoinEarned;
        }
        set
        {            
            m_CoinEarned = value;

            // When anyone is subscribed, every assignment raises the event with the total, even if
            // the value is unchanged.
            if (m_CallBackCoinEarnedChanged != null)
            {
                m_CallBackCoinEarnedChanged(m_CoinEarned);
            }
        }
    }

    public bool IsInvincible
    {
        get
        {
            return mIsInvincible;
        }
        set
        {
            mIsInvincible = value;
        }
    }

    /// <summary>
    /// InitCurrentStat runs before the Power and CoinEarned setters, which read the current stats
    /// and raise events.
    /// </summary>
    protected void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }

        mPlayerCanGenerateNextEnv = true;
        // Camera.main must exist when this Awake runs, because the shake component is taken from
        // it.
        m_CamShake = Camera.main.GetComponent<CameraShake>();

        CurrentUserManager.Instance.CurrentHero.InitCurrentStat();

        Power = 0f;
        CoinEarned = 0;

        mIsInvincible = false;
    }

    protected void Start()
    {
        m_CheckForFlyingMission = MissionManager.Instance.CheckIfMissionAvailable(MissionConfig.ITEM.FLY);

        // Pushes the starting health ratio so health listeners show it before any hit.
        m_CallBackHealthChanged(CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp / CurrentUserManager.Instance.CurrentHero.BaseStat.Hp);

        // InputDetectionManager reports trail hits and taps on game objects to ObjectHit and
        // ObjectTap.
        InputDetectionManager.CallbackObjectHit += new Callback<AbstractGameObject>(ObjectHit);
        InputDetectionManager.CallbackObjectTap += new Callback<AbstractGameObject>(ObjectTap);

        InstantiateHeroCharacter();

        LoadTrail();

        mHurtPlane.SetActive(false);
    }

    private void LoadTrail()
    {
        PartItem lCurWeaponActive = null;
        string lPathTrailEquip = string.Empty;
        string lNameTrailEquip = string.Empty;

        lCurWeaponActive = CurrentUserManager.Instance.GetCurrentEquip(PartItem.TYPEITEM.Weapon);

        // With no weapon equipped, both strings stay empty and are still passed to
        // LoadCurrentTrail.
        if(lCurWeaponActive != null)
        {
            lPathTrailEquip = lCurWeaponActive.m_InfoStat.m_PathTrail;
            lNameTrailEquip = lCurWeaponActive.m_InfoStat.m_TrailName;            
        }

        InputDetectionManager.Instance.LoadCurrentTrail(lPathTrailEquip, lNameTrailEquip);
    }
    
    private void InstantiateHeroCharacter()
    {
        // Loading works through callbacks: InitDragon runs once the dragon object is ready, and
        // the hero is requested only after that.
        CurrentUserManager.Instance.GetObjectDragon(InitDragon);        
    }

    private void InitDragon(GameObject i_Dragon)
    {
        if (i_Dragon != null)
        {
            // The dragon is placed under this object at zero local offset, with no rotation and
            // unit scale, so it follows the player's spline motion.
            i_Dragon.transform.parent = gameObject.transform;
            i_Dragon.transform.localPosition = Vector3.zero;
            i_Dragon.transform.localRotation = Quaternion.identity;
            i_Dragon.transform.localScale = Vector3.one;

            m_ScriptPlayerDragon = i_Dragon.GetComponent<PlayerDragon>();
        }        

        // One ultimate effect per nation is spawned and attached to the dragon head at a local
        // offset of -0.5 on x; this needs m_ScriptPlayerDragon to be set.
        mCurUlitmatePlayerFX = (GameObject)Instantiate(mUltimateFXPlayerObj[(int)CurrentUserManager.Instance.CurrentHero.BaseStat.Nation]);
        mCurUlitmatePlayerFX.transform.parent = m_ScriptPlayerDragon.mDragonHead.transform;
        mCurUlitmatePlayerFX.transform.localPosition = new Vector3(-0.5f, 0, 0);
        mCurUlitmatePlayerFX.animation.Play(mUltimateFXPlayerAnimOn);

        // The hero is requested only now, because InitHero seats it on this dragon's mHeroSeat.
        CurrentUserManager.Instance.GetObjectHero(InitHero);
    }

    private void InitHero(GameObject i_Hero)
    {
        if (i_Hero != null)
        {
            mHero = i_Hero;
            
            // Setting Transform.parent keeps the world scale, so this object is set to unit scale
            // while the hero is parented and restored afterwards; the hero then scales along with
            // the player.
            Vector3 lPreviousScale = transform.localScale;
            transform.localScale = Vector3.one;

            mHero.transform.parent = m_ScriptPlayerDragon.mHeroSeat;
            mHero.transform.localPosition = Vector3.zero;
            mHero.transform.localRotation = Quaternion.identity;

            transform.localScale = lPreviousScale;

            // The dragon's Init reads the hero's animator as its second animator, so it runs after
            // the hero is in place.
            m_ScriptPlayerDragon.Init();
        }
    }   

    /// <summary>
    /// Resets a run for another try. Coins, Power and Health go through their setters so listeners
    /// update, and the fly-mission check is refreshed.
    /// </summary>
    public void Restart()
    {
        mHurtPlane.SetActive(false);
        mFollowSplineScript.Restart();

        CoinEarned = 0;
        Power = 0.0f;
        // When health had changed, setting it to the base value sends listeners a ratio of 1.
        Health = CurrentUserManager.Instance.CurrentHero.BaseStat.Hp;

        HasBeenHitThisLevel = false;
        m_CheckForFlyingMission = MissionManager.Instance.CheckIfMissionAvailable(MissionConfig.ITEM.FLY);

        // Puts the dragon back into its Spawn state.
        m_ScriptPlayerDragon.Restart();

        mIsInvincible = false;
    }

    protected void Update()
    {
        if (m_ScriptPlayerDragon != null)
        {
            UpdateRegen();
        }
    }

    private void LateUpdate()
    {
        if (m_ScriptPlayerDragon != null)
        {
            UpdateEnvGeneration();
            UpdateAnimations();
        }
    }

    private void UpdateEnvGeneration()
    {
        // A zero delta time, as when time is paused, skips distance, missions and generation for
        // the frame.
        if (Time.deltaTime <= 0)
        {
            return;
        }

        // CurrentMoveDist is this frame's movement, so the level total grows once per LateUpdate.
        LevelManager.Instance.PlayerDistTraveled += mFollowSplineScript.CurrentMoveDist;

        if (m_CheckForFlyingMission && mFollowSplineScript.CurrentMoveDist > 0)
        {
            // The mission counts distance in thousands of units: a move of 250 units adds 0.25.
            QuantityBasedMissionStruct lFlyStruct = new QuantityBasedMissionStruct(MissionConfig.ITEM.FLY, mFollowSplineScript.CurrentMoveDist / 1000f, 0);
            MissionManager.Instance.Notify(MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GROUP.GLOBAL, lFlyStruct);
        }

        // No environment is generated while the player is on the first spline.
        if (EnvironmentManager.Instance.IsFirstSpline(mFollowSplineScript.CurrentSpline))
        {
            return;
        }

        // Generates one environment per spline once the player passes a quarter of it; the latch
        // is set again only when the position reads below 0.25.
        if (mFollowSplineScript.NormalizedPosOnSpline >= 0.25f && mPlayerCanGenerateNextEnv)
        {
            EnvironmentManager.Instance.GenerateRandomEnvironment();
            mPlayerCanGenerateNextEnv = false;
        }
        else if (mFollowSplineScript.NormalizedPosOnSpline < 0.25f)
        {
            mPlayerCanGenerateNextEnv = true;
        }
    }

    /// <summary>
    /// The smoothing moves the sent value 0.25% of the way toward the target each frame: with Turn
    /// at 0 and a target of 0.8, the frame sends 0.002.
    /// </summary>
    private void UpdateAnimations()
    {
        if (mFollowSplineScript.MaxTurnAngle == 0)
        {
            //Without a max turn angle there is no turn ratio to compute.
            return;
        }

        //We want to affect the curvature of our dragon based on the curvature of the spline that he's following
        //The angle in the FollowSpline script returns the angle between two vectors: the forward vector of our character, and the tangent of our spline;
        //Dividing it by the max turn angle will result in a value in the range of [-1,1], which is exacly the value we need to go into the blendtree
        //Then, we clamp this value to fit in the range of [-0.8, 0.8] to avoid extreme turns in our character, because it looks bad.
        float lTurnRatio = Mathf.Clamp(mFollowSplineScript.TurnAngle / mFollowSplineScript.MaxTurnAngle, -0.8f, 0.8f);

        //We smooth the value against the current animator value to avoid drastical changes in the animation
        lTurnRatio = Mathf.Lerp(m_ScriptPlayerDragon.DragonAnimator.GetFloat("Turn"), lTurnRatio, 0.0025f);

        //Instead of setting our animation params here, because we might be overriding our animator controller from 
        //somewhere else, we should only send a CallBack with the turn ratio, and the animator should listen to it
        if (m_CallBackAngle != null)
        {
            m_CallBackAngle(lTurnRatio);
        }
    }

    /// <summary>
    /// Ignored while input is locked; otherwise the target handles the hit with the hero's base
    /// attack.
    /// </summary>
    public void ObjectHit(AbstractGameObject i_AbstractGameObject)
    {
        if (mInputLocked)
        {
            return;
        }

        i_AbstractGameObject.HandleTrailHit(CurrentUserManager.Instance.CurrentHero.BaseStat.Atk);
    }

    /// <summary>
    /// Same lock rule as ObjectHit but calls the target's tap handler; a tap on the dragon fires
    /// the ultimate attack.
    /// </summary>
    public void ObjectTap(AbstractGameObject i_AbstractGameObject)
    {
        if (mInputLocked)
        {
            return;
        }

        i_AbstractGameObject.HandleTapHit(CurrentUserManager.Instance.CurrentHero.BaseStat.Atk);
    }

    public void UnlockInputWithDelay()
    {
        // Invoke finds UnlockInput by its name, so renaming that method would stop the unlock.
        Invoke("UnlockInput", 0.5f);
    }

    public void UnlockInput()
    {
        // Unlocks the singleton instance, which may not be the object this was called on.
        if (Instance != null)
        {
            Instance.InputLocked = false;
        }
    }

    /// <summary>
    /// Ignored while dead or invincible. Otherwise the damage is reduced by defense and then by the
    /// resist that matches the enemy type.
    /// </summary>
    public void HandleHit(int i_Damage, ApplicationConfig.ENEMY i_EnemyType, ApplicationConfig.HitType i_HitType = ApplicationConfig.HitType.None)
    {
        if (IsDead)
        {
            return;
        }

        if (IsInvincible)
        {
            return;
        }

        // do user def
        float lDamage = i_Damage * (1 - CurrentUserManager.Instance.CurrentHero.CurrentStat.Def);

        // do user resist
        switch (i_EnemyType)
        {
            // For example, 100 damage with Def 0.2 and ResistMelee 0.5 gives 100 × 0.8 × 0.5 = 40;
            // enemy types not listed here get only the defense cut.
            case ApplicationConfig.ENEMY.MeleeSolider:
                lDamage *= (1 - CurrentUserManager.Instance.CurrentHero.CurrentStat.ResistMelee);
                break;
            case ApplicationConfig.ENEMY.RangeSolider:
                lDamage *= (1 - CurrentUserManager.Instance.CurrentHero.CurrentStat.ResistRange);
                break;
            case ApplicationConfig.ENEMY.Bomb:
                lDamage *= (1 - CurrentUserManager.Instance.CurrentHero.CurrentStat.ResistBomb);
                break;
        }

        if (!m_GodModOn)
        {

            // A hit with no hit type that leaves the player alive counts toward the dragon-charge
            // survival mission; the check uses health from before the damage.
            if(i_HitType == ApplicationConfig.HitType.None)
            {
                if(Health > lDamage)
                {
                    QuantityBasedMissionStruct lSurviveDragonChargeStruct = new QuantityBasedMissionStruct(MissionConfig.ITEM.SURVIVE_DRAGON_CHARGE, 1f, 0);
                    MissionManager.Instance.Notify(MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GROUP.GLOBAL, lSurviveDragonChargeStruct);
                }
            }

            HasBeenHitThisLevel = true;
            // Health is lowered before SetStateHurt below, which reads the stored HP to choose
            // between Hurt and Death.
            Health = Health - lDamage;

            HUDManager.Instance.HitPlayer();
        }

        // The shake and the hurt state still happen in god mode.
        m_CamShake.Shake();

        m_ScriptPlayerDragon.SetStateHurt();
    }

    /// <summary>
    /// Regeneration each frame, skipped once dead; RegenHp and RegenPower are scaled by
    /// Time.deltaTime.
    /// </summary>
    private void UpdateRegen()
    {
        if (IsDead)
        {
            return;
        }

        if (!IsHealthFull)
        {
            // For example, RegenHp 5 on a 0.02 s frame adds 0.1 HP.
            float lHealthRegen = CurrentUserManager.Instance.CurrentHero.CurrentStat.RegenHp * Time.deltaTime;
            HealthR = HealthR + lHealthRegen;

            // Only positive gains count toward the heal mission.
            if (lHealthRegen > 0)
            {
                QuantityBasedMissionStruct lHealDragonStruct = new QuantityBasedMissionStruct(MissionConfig.ITEM.HEAL, lHealthRegen, 0);
                MissionManager.Instance.Notify(MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GROUP.GLOBAL, lHealDragonStruct);
            }
        }

        if (!IsPowerFull)
        {
            Power = Power + CurrentUserManager.Instance.CurrentHero.CurrentStat.RegenPower * Time.deltaTime;
        }
    }

    /// <summary>
    /// The equipped weapon's hit effect name is used first; with no weapon, the name of the first
    /// fallback object is used.
    /// </summary>
    public string GetHurtDeathFXName()
    {
        if (CurrentUserManager.Instance.GetCurrentEquip(PartItem.TYPEITEM.Weapon) != null)
        {
            return CurrentUserManager.Instance.GetCurrentEquip(PartItem.TYPEITEM.Weapon).m_InfoStat.m_FXHitName;
        }
        else
        {
            return mFXHurtDeath[0].name;
        }
    }

    public void AddCoin(int i_CoinCount)
    {
        // Goes through CoinEarned so that listeners receive the new total.
        CoinEarned = CoinEarned + i_CoinCount;
    }

    public void UseUltimateAttack()
    {
        // Reached from PlayerDragon.HandleTapHit when the player taps the dragon.
        mHUDUltimateAttack.UseUltimateAttack();
    }
}
