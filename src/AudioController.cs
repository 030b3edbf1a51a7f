/*
 * Plays background music and sound effects by string id through one singleton instance. Start
 * calls Init, which fills two maps keyed by normalized id from the inspector arrays, so lookups
 * depend on Start having run. The static PlayBGM, PlaySFX and StopBGM calls forward to the
 * singleton's private methods. Music loops on one AudioSource and restarts only when the requested
 * definition differs from the current one. Effects play on a second source through PlayOneShot, so
 * they can overlap.
 */
using UnityEngine;
using System;

public class AudioController : Singleton<AudioController> {

	[Serializable]
	public class ClipDefinition {
		public string id;
		public AudioClip clip;
	}
	
	public ClipDefinition[] songList;
	public ClipDefinition[] sfxList;

	public AudioSource bgmChannel;
	public AudioSource sfxChannel;

	public string autoplayBGM;

	/// <summary>
	/// Definition of the music now set on the channel; null when nothing is playing.
	/// </summary>
	ClipDefinition usingBGM;
	
	EasyMap<string,ClipDefinition> songMap;
	EasyMap<string,ClipDefinition> sfxMap;
	
	void _playBGM(string bgmId){
		
		bgmId = StringUtil.Normalize(bgmId);
		
		ClipDefinition def = songMap.get(bgmId);
		
		if(!string.IsNullOrEmpty(bgmId) && def == null){
			Debug.LogError("BGM not found: '" + bgmId + "'!");
		}
		
		// Unknown ids and empty ids both give a null definition, so asking for either while
		// already silent changes nothing.
		if(def == usingBGM){
			Debug.Log("alreadying playing BGM: '" + bgmId + "', no change.");
			return;
		}
		
		Debug.Log("bgm changed to '" + bgmId + "'.");
		
		usingBGM = def;
		
		AudioClip clip = null;
		
		if(def != null){
			clip = def.clip;
		}
		
		bgmChannel.Stop();
		
		bgmChannel.loop = true;
		bgmChannel.clip = clip;
		
		if(clip != null){
			bgmChannel.Play();
		}
	}
	
	void _playSFX(string sfxId){
		
		AudioClip clip = null;
		
		sfxId = StringUtil.Normalize(sfxId);
		
		ClipDefinition def = sfxMap.get(sfxId);
		
		if(def == null && !string.IsNullOrEmpty(sfxId)){
			Debug.LogError("missing SFX: '" + sfxId + "'!");
		}
		
		if(def != null){
			clip = def.clip;
		}
		
		if(clip != null){
			sfxChannel.PlayOneShot(clip);
		}
	}
	
	void Init(){
		songMap = new EasyMap<string, ClipDefinition>();
		sfxMap = new EasyMap<string, ClipDefinition>();
		
		initClips(songMap, songList);
		initClips(sfxMap, sfxList);
	}
	
	void initClips(EasyMap<string,ClipDefinition> map, ClipDefinition[] list){
		for(int q = 0; q < list.Length; q++){
			string key = list[q].id;
			key = StringUtil.Normalize(key);
			map.put(key, list[q]);
		}
	}
	
	// Use this for initialization
	void Start () {
		Init();
		
		// Only the object the singleton resolves to autoplays, so a duplicate controller stays
		// quiet.
		bool bAutoplayFromMe = Singleton<AudioController>.Instance == this;
		
		if(bAutoplayFromMe && !string.IsNullOrEmpty(autoplayBGM)){
			Debug.Log("autoplaying BGM: '" + autoplayBGM + "'");
			_playBGM(autoplayBGM);
		}
	}
	
	public static void PlayBGM(string bgm){
		Singleton<AudioController>.Instance._playBGM(bgm);
	}
	
	public static void PlaySFX(string sfx){
		Singleton<AudioController>.Instance._playSFX(sfx);
	}
	
	public static void StopBGM(){
		PlayBGM(null);
	}
}
