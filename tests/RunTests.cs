/*
 * Plays runs in the level scene with simulated frames, taps and launcher slash commands. It checks
 * the track, regeneration, combat, coins and combos, pausing, death, and the reward and level
 * popups. Every run class derives from RunTest, whose constructor launches into the level, and
 * most tests call Play first to dismiss the start popup before time moves. Progress reads a
 * mission's current count, so mission checks can follow what the rider does. Place registers a
 * recording Target with the input manager so hits can be counted. EnemyTests stands apart and
 * tests enemy state components on a bare object with only the managers created.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static ApplicationConfig;

/// <summary>
/// A run in the level scene, with the FLY, HEAL and SURVIVE_DRAGON_CHARGE missions as the goals:
/// the program is started and Play is pressed on the customisation screen, then frames run until the
/// frame that loads the level.
/// </summary>
public abstract class RunTest : SceneTest
{
	protected RunTest()
	{
		// Mission 1 counts the distance flown, mission 2 targets 50 healed, and mission 3 counts
		// survived dragon charges up to the default target of 3.
		Managers.WriteMissionConfig(Managers.Mission(1, "QUANTITY_BASED", 1, "FLY", 1) + Managers.Mission(2, "QUANTITY_BASED", 1, "HEAL", 50) + Managers.Mission(3, "QUANTITY_BASED", 1, "SURVIVE_DRAGON_CHARGE"));
		Launch();
		Touch("Button_Game_OnClick");
		Assert.True(Program.Touch("Button_Play_OnClick"));
		// Up to 600 frames wait for the level to load, and the assert below fails the test here if
		// it never does.
		for (int i = 0; i < 600 && LevelManager.Instance == null; i++)
		{
			Host.Frame();
		}
		Assert.NotNull(LevelManager.Instance);
	}

	protected static PlayerCharacter Player
	{
		get { return PlayerCharacter.Instance; }
	}

	protected static GlobalStat Stat
	{
		get { return CurrentUserManager.Instance.CurrentHero.CurrentStat; }
	}

	protected static string[] HUD
	{
		get { return Texts<HUDGameScreen>(); }
	}

	/// <summary>Waits out the start popup and taps it away.</summary>
	protected static void Play()
	{
		Host.RunSeconds(1);
		Host.Tap(Vector3.zero);
		Host.Frame();
	}

	protected static float Progress(int i_Mission)
	{
		// Takes the count before the slash, so "3/50" gives 3.
		return float.Parse(MissionManager.Instance.GetMissionBySaveID(i_Mission).TextProgress.Split('/')[0]);
	}
}

public class RunStartTests : RunTest
{
	[Fact]
	public void StartPopupShowsTheGoalsAndPausesUntilATapAfterItsWait()
	{
		// Its wait is three updates; the popup has had one when this tap lands.
		Host.RunFrames(1);
		Host.Tap(Vector3.zero);
		Host.RunSeconds(1);

		string[] l_Texts = Texts<StartPopup>();
		Assert.All(Enumerable.Range(0, 3), i => Assert.Contains(l_Texts, t => t.StartsWith(MissionManager.Instance.GetMissionDescription(i))));
		Assert.Equal(0f, Time.timeScale);
		float l_Z = Player.transform.position.z;
		Host.RunSeconds(1);
		Assert.Equal(l_Z, Player.transform.position.z);
		SoundDevice.Posted.Clear();
		Host.Tap(Vector3.zero);
		Host.RunSeconds(1);

		Assert.Null(Find<StartPopup>());
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("play mus_dr_game", SoundDevice.Posted);
	}
}

public class RunningTests : RunTest
{
	[Fact]
	public void TheRiderFollowsTheTrackCountingKilometresAndAsksOneSectionPastAQuarterOfEachSpline()
	{
		Play();
		// Counts the root objects that carry a spline, so each new track section shows up as one
		// more.
		int Splines() => Host.Roots.Count(o => o.GetComponent<Spline>() != null);
		// Sections appear as the rider advances: two at 6 s, three at 7 s and four at 13 s.
		Host.RunSeconds(6);
		Assert.Equal(2, Splines());
		Host.RunSeconds(1);
		Assert.Equal(3, Splines());
		Host.RunSeconds(6);

		Assert.Equal(4, Splines());
		float l_Distance = LevelManager.Instance.PlayerDistTraveled;
		// About 13 seconds at a speed of 20 gives roughly 260 m, which falls inside 255 to 262.
		Assert.InRange(l_Distance, 255f, 262f);
		Spline l_Spline = Player.mFollowSplineScript.CurrentSpline;
		// The rider's straight distance from the current spline's origin equals the distance
		// travelled past 200, so that spline starts 200 m into the run.
		Assert.Equal(l_Distance - 200f, Vector3.Distance(l_Spline.transform.position, Player.transform.position), 1.0);
		// The HUD and the FLY mission both show the distance in kilometres, so 258 m appears as
		// 0.3 km.
		Assert.Contains((l_Distance / 1000f).ToString("0.0") + " km", HUD);
		Assert.Equal(l_Distance / 1000f, Progress(1), 1);
	}

	[Fact]
	public void HealthAndPowerRegenerateUpToBaseAndTheHudBarsFollow()
	{
		Play();
		// Health set to 96 regains about a point a second, reaching 99 after 3 seconds. The HEAL
		// mission counts that as 3, and the health bar shows 0.99.
		Player.Health = 96f;
		Host.RunSeconds(3);

		Assert.Equal(99f, Player.Health, 1);
		Assert.Equal(3f, Progress(2), 1);
		Assert.Equal(0.99f, Find<HUDGameScreen>().gameObject.GetComponentInChildren<UIProgressBar>().Value, 2);
		Assert.Equal(15f, Player.Power, 0.5);
		UltBarUtilities l_UltBar = Find<HUDGameScreen>().gameObject.GetComponentInChildren<UltBarUtilities>();
		Assert.False(l_UltBar.m_LoopRotator.gameObject.activeSelf);
		// Twenty more seconds cap health at 100, so HEAL stops at 4, and full power shows the
		// ultimate bar's loop and glow.
		Host.RunSeconds(20);
		Assert.Equal(100f, Player.Health, 0.02);
		Assert.Equal(4f, Progress(2));
		Assert.Equal(100f, Player.Power);
		Assert.True(l_UltBar.m_LoopRotator.gameObject.activeSelf && l_UltBar.m_LoopGlow.renderer.enabled);
	}

	[Fact]
	public void TheHudsRetryButtonRestartsTheRunFromTheLevelsStart()
	{
		Play();
		Host.RunSeconds(6);
		Player.Health = 50f;
		Assert.True(LevelManager.Instance.PlayerDistTraveled > 100f);
		// The HUD retry returns true when pressed, and one frame later the run is back at its
		// start with full health.
		Assert.True(Program.Touch("ButtonRetryOnClick"));
		Host.Frame();

		Assert.InRange(LevelManager.Instance.PlayerDistTraveled, 0f, 1f);
		Assert.Equal(100f, Player.Health);
		Assert.False(Player.IsDead);
	}
}

public class CombatTests : RunTest
{
	/// <summary>An object of the level that records the attacks it takes.</summary>
	class Target : AbstractGameObject
	{
		public int m_Trail;
		public int m_Tap;

		/// <summary>
		/// Each override adds up the damage it receives, so the totals equal the attack values
		/// handed to the object.
		/// </summary>
		public override void HandleTrailHit(int i_Damage)
		{
			m_Trail += i_Damage;
		}

		public override void HandleTapHit(int i_Damage)
		{
			m_Tap += i_Damage;
		}
	}

	static PlayerDragon Dragon
	{
		get { return Player.m_ScriptPlayerDragon; }
	}

	static Target Place(Vector3 i_Position)
	{
		Target l_Target = new GameObject("Target").AddComponent<Target>();
		// Collision size 2 sets how close a slash or tap must come, and the registration lets the
		// input manager test the object.
		l_Target.m_CollisionSize = 2f;
		l_Target.transform.position = i_Position;
		InputDetectionManager.Instance.AddInputObject(l_Target);
		return l_Target;
	}

	/// <summary>A Launcher slash line, then the frame that releases it.</summary>
	static void Slash(string i_Points)
	{
		// The launcher takes the slash as "x1 y1 x2 y2", and the next frame completes it.
		Assert.True(Program.Touch("slash " + i_Points));
		Host.Frame();
	}

	[Fact]
	public void ASlashOrATapOnAnObjectHandsItTheHerosAttackAndTheDragonAttacks()
	{
		Play();
		Host.RunSeconds(2);
		Target l_Target = Place(new Vector3(100f, 100f, 5f));
		Assert.Equal(0.75f, InputDetectionManager.Instance.Trail.transform.Find("Trail").GetComponent<TrailRenderer>().startWidth);

		// The line from (50,100) to (150,100) crosses the target and sets the dragon attacking.
		// The tap at (100,101) is one unit off, within the collision size.
		Slash("50 100 150 100");
		Assert.Equal(PlayerDragon.PlayerState.Attack, Dragon.m_CurrentState);
		Assert.True(Program.Touch("tap 100 101"));
		Host.RunFrames(2);

		int l_Attack = CurrentUserManager.Instance.CurrentHero.BaseStat.Atk;
		// Each of the two hits hands over the hero's base attack once.
		Assert.Equal((l_Attack, l_Attack), (l_Target.m_Trail, l_Target.m_Tap));
	}

	/// <summary>A second input manager made during a frame, as the game makes its objects.</summary>
	static IEnumerator SecondInputManager()
	{
		yield return null;
		new GameObject("InputDetectionManager").AddComponent<InputDetectionManager>();
	}

	[Fact]
	public void AnObjectTakenOffTwiceThenPutBackIsHitAndASecondInputManagerLeavesTheFirstOne()
	{
		Play();
		Target l_Target = Place(new Vector3(100f, 100f, 5f));
		// Removing the object twice must not fail, and adding it back after a frame must make it
		// hittable again.
		InputDetectionManager.Instance.RemoveInputObject(l_Target);
		InputDetectionManager.Instance.RemoveInputObject(l_Target);
		Host.Frame();
		InputDetectionManager.Instance.AddInputObject(l_Target);
		// A second manager is created a frame later from a coroutine, yet the first still owns
		// input, so the slash lands.
		Player.StartCoroutine(SecondInputManager());
		Host.RunFrames(2);

		Slash("50 100 150 100");
		int l_Attack = CurrentUserManager.Instance.CurrentHero.BaseStat.Atk;
		Assert.Equal(l_Attack, l_Target.m_Trail);
	}

	[Fact]
	public void SlashesAndTapsMissObjectsOffTheLineTooFarOrWhileInputIsLocked()
	{
		Play();
		Target l_Near = Place(new Vector3(100f, 100f, 5f));
		Target l_Far = Place(new Vector3(300f, 100f, 30f));

		// The slash runs 10 units above both targets, and the tap lands 10 units beside the near
		// one, both beyond collision size 2. The far target also sits at depth 30.
		Slash("50 110 350 110");
		Host.Tap(new Vector3(110f, 100f, 0f));
		Host.RunFrames(2);
		// With input locked, even a slash and a tap right on the near target must miss.
		Player.InputLocked = true;
		Slash("50 100 150 100");
		Host.Tap(new Vector3(100f, 100f, 0f));
		Host.RunFrames(2);

		Assert.Equal((0, 0, 0), (l_Near.m_Trail, l_Near.m_Tap, l_Far.m_Trail));
	}

	[Fact]
	public void ATapOnTheDragonFiresTheUltimateOnlyWithFullPower()
	{
		Play();
		HUDUltimateAttack l_Ultimate = Player.mHUDUltimateAttack;
		// At half power a tap on the dragon fires nothing and power keeps rising. At full power
		// the same tap plays the ultimate and drains power below 1.
		Player.Power = 50f;
		Host.Tap(Dragon.transform.position);
		Host.RunFrames(2);
		Assert.False(l_Ultimate.m_AnimUltimate.isPlaying);
		Assert.True(Player.Power > 50f);

		Player.Power = 100f;
		Host.Tap(Dragon.transform.position);
		Host.RunFrames(2);

		Assert.True(l_Ultimate.m_AnimUltimate.isPlaying);
		Assert.True(Player.Power < 1f);
	}

	[Fact]
	public void AHitShakesTheCameraShowsOnTheHudAndHurtsTheDragonUntilHealthIsGone()
	{
		Play();
		Host.RunSeconds(2);
		CameraShake l_Shake = Camera.main.GetComponent<CameraShake>();

		// A hit of 50 shakes the camera, plays the HUD hurt animation, drops the health bar to
		// 0.595 and counts one survived charge.
		Player.HandleHit(50, ENEMY.MeleeSolider);

		Assert.True(l_Shake.IsShaking());
		Assert.True(Find<HUDGameScreen>().gameObject.GetComponentInChildren<HUDIconAnim>().m_Anim_Hurt.isPlaying);
		Assert.Equal(0.595f, Find<HUDGameScreen>().gameObject.GetComponentInChildren<UIProgressBar>().Value, 3);
		Assert.Equal(PlayerDragon.PlayerState.Hurt, Dragon.m_CurrentState);
		Assert.Equal(1f, Progress(3));
		Host.RunSeconds(2);
		// Two seconds later the camera is back at (0, 0, -10) and the dragon is idle again.
		Assert.Equal(new Vector3(0f, 0f, -10f), l_Shake.transform.localPosition);
		Assert.Equal(PlayerDragon.PlayerState.Idle, Dragon.m_CurrentState);
		// A hit of 100 kills the rider, and the survived count stays at 1, so the fatal hit is not
		// counted.
		Player.HandleHit(100, ENEMY.MeleeSolider);
		Assert.Equal(PlayerDragon.PlayerState.Death, Dragon.m_CurrentState);
		Assert.Equal(1f, Progress(3));
	}

	[Fact]
	public void AShakeRestartedOrStoppedMidwayPutsTheCameraBackAndTheNextHitShakesItAgain()
	{
		Play();
		CameraShake l_Shake = Camera.main.GetComponent<CameraShake>();
		Vector3 l_Start = l_Shake.transform.localPosition;
		Player.HandleHit(10, ENEMY.MeleeSolider);
		Host.RunFrames(3);
		// Restarting the shake midway still returns the camera to its start position.
		l_Shake.Shake(0.2f);
		Host.RunSeconds(1);
		Assert.Equal(l_Start, l_Shake.transform.localPosition);

		Player.HandleHit(10, ENEMY.MeleeSolider);
		Host.RunFrames(3);
		// Stop puts the camera back at once, and the next hit moves it again within one frame.
		l_Shake.Stop();
		Assert.Equal(l_Start, l_Shake.transform.localPosition);
		Player.HandleHit(10, ENEMY.MeleeSolider);
		Host.Frame();
		Assert.NotEqual(l_Start, l_Shake.transform.localPosition);
	}

	[Fact]
	public void DamageIsCutByDefenceThenByTheResistanceOfTheEnemysType()
	{
		Play();
		Stat.Def = 0.2f;
		Stat.ResistMelee = 0.25f;
		Stat.ResistRange = 0.5f;
		Stat.ResistBomb = 0.75f;
		// Defence 0.2 cuts 100 damage to 80, and the resistance then cuts it further: melee 0.25
		// leaves 60, range 0.5 leaves 40 and bomb 0.75 leaves 20, while None keeps all 80.
		foreach ((ENEMY l_Type, float l_Loss) in new[] { (ENEMY.MeleeSolider, 60f), (ENEMY.RangeSolider, 40f), (ENEMY.Bomb, 20f), (ENEMY.None, 80f) })
		{
			Player.Health = 100f;
			Player.HandleHit(100, l_Type);
			Assert.Equal(100f - l_Loss, Player.Health, 3);
		}
	}

	[Fact]
	public void InvincibleOrDeadRidersTakeNothing()
	{
		Play();
		// While invincible, the rider loses no health, the camera does not shake and the dragon
		// stays in Spawn.
		Player.IsInvincible = true;
		Player.HandleHit(50, ENEMY.Bomb);
		Assert.Equal(100f, Player.Health);
		Assert.False(Camera.main.GetComponent<CameraShake>().IsShaking());
		Assert.Equal(PlayerDragon.PlayerState.Spawn, Dragon.m_CurrentState);

		Player.IsInvincible = false;
		// The hit of 500 kills the rider, and the later hit of 50 leaves health where death left
		// it.
		Player.HandleHit(500, ENEMY.None);
		float l_Health = Player.Health;
		Player.HandleHit(50, ENEMY.None);

		Assert.Equal(l_Health, Player.Health);
	}
}

public class CoinAndComboTests : RunTest
{
	[Fact]
	public void CoinsCountOnTheHudAndCombosShowFromTheSecondHitUntilASecondWithoutOne()
	{
		Play();
		// Adding 5 and then -2 leaves 3 coins on the HUD.
		Player.AddCoin(5);
		Player.AddCoin(-2);
		// A single hit shows no count, three hits show x3, and 1.2 s without a hit resets the
		// count to 0 and clears it from the HUD.
		ComboManager.Instance.OnHit();
		Host.RunSeconds(0.5f);
		Assert.Contains(ApplicationConfig.m_Coin + " 3", HUD);
		Assert.DoesNotContain("x1", HUD);

		ComboManager.Instance.OnHit();
		ComboManager.Instance.OnHit();
		Assert.Contains("x3", HUD);
		Host.RunSeconds(1.2f);
		Assert.Equal(0, ComboManager.Instance.ComboCount);
		Assert.DoesNotContain("x3", HUD);
	}
}

public class EnemyTests : GameTest
{
	[Fact]
	public void EnemyStatesPlayARandomAnimationSoundTheBombAndDespawnWhenInactive()
	{
		Managers.Create();
		GameObject l_Bomb = new GameObject("Bomb");
		Animator l_Animator = l_Bomb.AddComponent<Animator>();
		// The spawn state writes the pattern's direction, -1, into the animator's Direction float.
		l_Bomb.AddComponent<BombEnemy>().Pattern.SpawnDirection = -1f;
		BombEnemySpawn l_Spawn = l_Bomb.AddComponent<BombEnemySpawn>();
		BombEnemyLeave l_Leave = l_Bomb.AddComponent<BombEnemyLeave>();
		EnemyHurt l_Hurt = l_Bomb.AddComponent<EnemyHurt>();
		l_Spawn.mAnimator = l_Leave.mAnimator = l_Hurt.mAnimator = l_Animator;
		l_Spawn.mVarName = "Direction";
		l_Hurt.mVarName = "HurtIndex";
		// With three animations, the hurt index is picked between 1 and 3.
		l_Hurt.mAnimCount = 3;
		SoundDevice.Posted.Clear();

		l_Spawn.Enter();
		Assert.Equal(-1f, l_Animator.GetFloat("Direction"));
		l_Hurt.Enter();
		Assert.InRange(l_Animator.GetFloat("HurtIndex"), 1f, 3f);
		l_Leave.Enter();
		l_Bomb.AddComponent<BombEnemyInactive>().Enter();

		// The two bomb sounds are posted in this order, and the inactive state hides the object.
		Assert.Equal(new[] { "play3D en_dr_bomb_in", "play3D en_dr_bomb_out" }, SoundDevice.Posted);
		Assert.False(l_Bomb.activeSelf);
	}
}

public class PauseTests : RunTest
{
	[Fact]
	public void PauseShowsTheGoalsFreezesTimeAndResumeOrBackClosesIt()
	{
		Play();
		Touch("ButtonPauseOnClick");
		// Pause lists the goals, including mission 1's description, and stops time. Cancel closes
		// the popup and restores time.
		Assert.Contains(Texts<PausePopup>(), t => t.StartsWith(MissionManager.Instance.GetMissionDescription(1)));
		Assert.Equal(0f, Time.timeScale);
		Touch("Cancel_OnClick");
		Assert.Null(Find<PausePopup>());
		Assert.Equal(1f, Time.timeScale);

		// The first back opens the pause popup, and a second back closes it and leaves the HUD
		// camera enabled.
		Touch("back");
		Assert.NotNull(Find<PausePopup>());
		Touch("back");
		Assert.Null(Find<PausePopup>());
		Assert.True(Find<HUDGameScreen>().mCamera.enabled);
	}

	[Fact]
	public void PauseSoundTogglesMuteAndQuitGoesBackToTheMainMenuOnceConfirmed()
	{
		Play();
		Touch("ButtonPauseOnClick");
		SoundDevice.Posted.Clear();
		// Muting from pause stops the game music, and the sound-effect toggle shows state 1.
		Touch("OnMusicTap");
		Touch("OnSfxTap");
		Assert.True(OptionsManager.Instance.mMusicMuted && OptionsManager.Instance.mSoundFXMuted);
		Assert.Contains("stop mus_dr_game", SoundDevice.Posted);
		Assert.Equal(1, Find<PausePopup>().m_SfxToggle.StateNum);

		// Quit needs Yes. Afterwards the main menu shows, the level manager is gone and the time
		// scale is back at 1.
		Touch("Quit_OnClick");
		Touch("ButtonYesOnTap");
		Host.RunSeconds(3);

		Assert.Equal(SCREEN.MainMenuScreen, Screen);
		Assert.Null(LevelManager.Instance);
		Assert.Equal(1f, Time.timeScale);
	}
}

public class EndOfRunTests : RunTest
{
	/// <summary>The rider dies; after the death state the reward popup is up.</summary>
	static void Die()
	{
		// ENEMY.None applies no resistance, so 500 kills the rider from full health, and the two
		// seconds cover the death state.
		Player.HandleHit(500, ENEMY.None);
		Host.RunSeconds(2);
	}

	[Fact]
	public void DeathStopsTheRiderThenTheRewardPopupBanksTheCoinsAndRecordsTheDistance()
	{
		Play();
		Host.RunSeconds(2);
		Player.AddCoin(7);
		Player.HandleHit(500, ENEMY.None);
		// The rider slows after death, to about 10 at 0.5 s and a stop by 1.1 s, and no reward
		// popup has appeared yet.
		Host.RunSeconds(0.5f);
		Assert.Equal(10f, Player.mFollowSplineScript.MoveSpeed, 0.5);
		Host.RunSeconds(0.6f);
		Assert.Equal(0f, Player.mFollowSplineScript.MoveSpeed);
		Assert.Null(Find<RewardPopup>());
		Host.RunSeconds(2);

		// The popup shows the 7 coins, the distance and a new high score. Both values are banked
		// and read back after a reset.
		float l_Km = LevelManager.Instance.PlayerDistTraveledToDisplay;
		string[] l_Texts = Texts<RewardPopup>();
		Assert.Contains("7", l_Texts);
		Assert.Contains(l_Km.ToString("0.0") + " km", l_Texts);
		Assert.Contains("New high score!", l_Texts);
		Assert.Equal((7UL, l_Km), (CurrentUserManager.Instance.CurrentCoins, CurrentUserManager.Instance.HighScore));
		Host.Reset();
		Managers.Create();
		Assert.Equal((7UL, l_Km), (CurrentUserManager.Instance.CurrentCoins, CurrentUserManager.Instance.HighScore));
	}

	[Fact]
	public void RetryRestartsTheRunThenOffersTheLevelsReachedAndGoStartsTheChosenOne()
	{
		Play();
		Player.AddCoin(7);
		Die();
		// Retry on the reward popup restarts at once, with no coins earned, full health, speed 20
		// and the level's start.
		Assert.True(Program.Touch("Button_Retry_OnClick"));
		Host.RunFrames(2);
		Assert.Null(Find<RewardPopup>());
		Assert.Equal((0, 100f, 20f), (Player.CoinEarned, Player.Health, Player.mFollowSplineScript.MoveSpeed));
		Assert.InRange(LevelManager.Instance.PlayerDistTraveled, 0f, 1f);
		Assert.False(Player.IsDead);
		Host.RunSeconds(1);

		// Once level index 1 is reached, the next retry opens a level popup with Level 1 and Level
		// 2 enabled, Level 3 disabled and time stopped.
		CurrentUserManager.Instance.ReachLevel(1);
		Die();
		Touch("Button_Retry_OnClick");
		UIButton[] l_Levels = Find<LevelPopup>().m_BtnsLevels;
		Assert.Equal(new[] { "Level 1", "Level 2", "Level 3" }, l_Levels.Select(b => b.Text));
		Assert.Equal(new[] { UIButton.CONTROL_STATE.NORMAL, UIButton.CONTROL_STATE.NORMAL, UIButton.CONTROL_STATE.DISABLED }, l_Levels.Select(b => b.controlState));
		Assert.Equal(0f, Time.timeScale);
		FlurryAgent.Instance.m_Events.Clear();
		// Go with argument 2 keeps the popup and records no event. Go with argument 1 starts the
		// level displayed as 1, shows its start popup and records one Game Start event whose "1"
		// entry is "2".
		Touch("Button_Go_OnClick 2");
		Assert.NotNull(Find<LevelPopup>());
		Assert.Empty(FlurryAgent.Instance.m_Events);
		Touch("Button_Go_OnClick 1");

		Assert.Equal(1, LevelManager.Instance.CurrentLevelDisplay);
		Assert.NotNull(Find<StartPopup>());
		Assert.Equal("2", FlurryAgent.Instance.m_Events.Single(e => e.Key == "Game Start").Value["1"]);
	}

	[Fact]
	public void QuitAfterARunGoesToTheCustomisationScreen()
	{
		Play();
		Die();
		// Quitting after a run leads to the customisation screen, not the main menu.
		Touch("Button_Quit_OnClick");
		Host.RunSeconds(3);

		Assert.Equal(SCREEN.CustomisationScreen, Screen);
	}
}
