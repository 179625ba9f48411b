/*
 * Holds the music and sound-effects mute flags, saves them in the profile's global file and pushes
 * them to the audio layer. LoadGame reads the flags back and applies them at once.
 */
using System.IO;
using UnityEngine;
using DravatroSerialization;


public class OptionsManager : BaseManager
{
	public bool mMusicMuted;
	public bool mSoundFXMuted;
	
	static OptionsManager m_Instance=null;
	
	public static OptionsManager Instance{ get{ return m_Instance;}}
	protected override void OnDestroy(){
		base.OnDestroy();
		
		m_Instance = null;
	}
	
	
	
	void Start () {
		Register();
	}
	
	protected override void Awake () {
		base.Awake();
		
		if(m_Instance == null){
			m_Instance = this;
		}
		else{	
		}
	}
	
	
	
	
	
	/// <summary>
	/// Profiles events
	/// </summary>

	public void Register(){
		// This runs in Start, not Awake, and it uses ProfileManager.Instance. UnRegister removes
		// the entry by the same Options id.
		ProfileManager.Instance.Register(new RegisteredGameData(ProfileManager.ManagerId.Options, LoadGame, SaveGame, ResetData), ProfileManager.GlobalFiles.GlobalFile);
	}
	public void UnRegister(){
		ProfileManager.Instance.Unregister(ProfileManager.ManagerId.Options, ProfileManager.GlobalFiles.GlobalFile);
	}
	
	public void ResetData(){
		mMusicMuted = false;
		mSoundFXMuted = false;
	}
	
	public void ApplySoundsOptions(){
		FabricManagerExt.Instance.MuteByType(FabricManagerExt.SoundType.music, mMusicMuted);
		FabricManagerExt.Instance.MuteByType(FabricManagerExt.SoundType.sfx, mSoundFXMuted);
		// Voice has no flag of its own, so muting sound effects also mutes voice.
		FabricManagerExt.Instance.MuteByType(FabricManagerExt.SoundType.voice, mSoundFXMuted);
	}
	
	public void SaveGame(BinaryWriter ao_OutputStream){
		// The write order is the saved format. LoadGame must read the same two bools in the same
		// order, and a new field changes how everything after it is read.
		DravatroSerializer<bool>.Write(ao_OutputStream, mMusicMuted);
		DravatroSerializer<bool>.Write(ao_OutputStream, mSoundFXMuted);
	}
	
	public void LoadGame(BinaryReader ao_InputStream){
		DravatroSerializer<bool>.Read(ao_InputStream, ref mMusicMuted);
		DravatroSerializer<bool>.Read(ao_InputStream, ref mSoundFXMuted);
		
		ApplySoundsOptions();
	}
}
