using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's audio wrapper. It keeps mute per sound type, the loaded banks and the current
/// music, and posts to the sound device only what is not muted.
/// </summary>
public class FabricManagerExt : MonoBehaviour
{
	public enum SoundEvent
	{
		btn_back,
		btn_equip_armor,
		btn_equip_flag,
		btn_equip_shield,
		btn_equip_sword,
		en_dr_bomb_in,
		en_dr_bomb_out,
		mus_dr_game,
		mus_dr_menu,
		ps_dr_hurt,
		stng_dr_death,
		stng_dr_levelup,
		sxp_udnt_btn,
		ui_dr_acheivement,
		ui_dr_btn_buy,
		ui_dr_btn_clic,
		ui_dr_btn_level,
		ui_dr_page,
		ui_wcisc_btn,
		ui_wcisc_coin_in,
		wcisc_score_coin,
	}

	public enum Group
	{
		GAME_GROUP,
		UI_GROUP,
	}

	public enum SoundType
	{
		music,
		sfx,
		voice,
	}

	static FabricManagerExt m_Instance;
	public static FabricManagerExt Instance { get { return m_Instance; } }

	public bool m_MenuMusicStarted;
	// Name of the music playing; empty lets the next StartMusic start it again.
	public string m_CurrentMusic = string.Empty;
	// What the device is playing (null for nothing); callers may clear m_CurrentMusic meanwhile.
	string m_PlayingMusic;

	HashSet<SoundType> m_Muted = new HashSet<SoundType>();
	HashSet<Group> m_LoadedBanks = new HashSet<Group>();

	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	/// <summary>
	/// Music events are named mus_*; every other event is a sound effect.
	/// </summary>
	static SoundType TypeOf(SoundEvent i_Event)
	{
		return i_Event.ToString().StartsWith("mus_") ? SoundType.music : SoundType.sfx;
	}

	public void PlaySFX_2D(SoundEvent i_Event)
	{
		if (!m_Muted.Contains(TypeOf(i_Event)))
		{
			SoundDevice.Post(i_Event.ToString(), "play");
		}
	}

	public void StopSFX_2D(SoundEvent i_Event)
	{
		SoundDevice.Post(i_Event.ToString(), "stop");
	}

	public void PlaySFX_3D(SoundEvent i_Event, GameObject i_Source)
	{
		// The device has no position to place it at, so it plays like a 2D event.
		if (!m_Muted.Contains(TypeOf(i_Event)))
		{
			SoundDevice.Post(i_Event.ToString(), "play3D");
		}
	}

	/// <summary>
	/// Replaces the current music. Asking again for the music already playing does nothing.
	/// </summary>
	public void StartMusic(SoundEvent i_Event)
	{
		if (m_CurrentMusic == i_Event.ToString())
		{
			return;
		}
		m_CurrentMusic = i_Event.ToString();
		m_MenuMusicStarted = i_Event == SoundEvent.mus_dr_menu;
		PlayCurrentMusic();
	}

	/// <summary>
	/// Stops what the device plays and starts m_CurrentMusic unless music is muted.
	/// </summary>
	void PlayCurrentMusic()
	{
		if (m_PlayingMusic != null)
		{
			SoundDevice.Post(m_PlayingMusic, "stop");
			m_PlayingMusic = null;
		}
		if (!m_Muted.Contains(SoundType.music) && !string.IsNullOrEmpty(m_CurrentMusic))
		{
			m_PlayingMusic = m_CurrentMusic;
			SoundDevice.Post(m_PlayingMusic, "play");
		}
	}

	public void LoadBank(Group i_Group)
	{
		if (m_LoadedBanks.Add(i_Group))
		{
			SoundDevice.Post(i_Group.ToString(), "load");
		}
	}

	public void UnloadBank(Group i_Group)
	{
		if (m_LoadedBanks.Remove(i_Group))
		{
			SoundDevice.Post(i_Group.ToString(), "unload");
		}
	}

	public void LowerMusicGameVolume(float i_Volume)
	{
		SoundDevice.SetVolume(SoundEvent.mus_dr_game.ToString(), i_Volume);
	}

	/// <summary>
	/// Muting music stops the music playing and unmuting starts the current one again; other
	/// types only silence the events posted afterwards.
	/// </summary>
	public void MuteByType(SoundType i_Type, bool i_Mute)
	{
		// Options are applied again on every menu entry: an unchanged flag must not restart the music.
		if (i_Mute == m_Muted.Contains(i_Type))
		{
			return;
		}
		if (i_Mute)
		{
			m_Muted.Add(i_Type);
		}
		else
		{
			m_Muted.Remove(i_Type);
		}
		if (i_Type == SoundType.music)
		{
			PlayCurrentMusic();
		}
	}
}
