/*
 * A sound player that keeps one looping BGM source plus pools of 16 AudioSources for effects and
 * for voices, playing editor-assigned clips by index. When more than one object has the
 * SoundManager tag, Awake destroys its own object; otherwise the object persists across scenes.
 * PlaySE marks each index in isPlayingClip and LateUpdate clears the marks, so each effect starts
 * at most once per frame. isSoundOff, set through ChangeSoundOnOff, makes every play method return
 * early.
 */
using UnityEngine;
using System;

[Serializable]
public class SoundVolume {
	public bool Mute;
	public float BGM = 0.6f;
	public float Voice = 0.6f;
	public float SE = 0.6f;


	/// <summary>
	/// Restores the same defaults as the field initializers.
	/// </summary>
	public void Init() {//情報をリセットする
		BGM = 0.6f;
		Voice = 0.6f;
		SE = 0.6f;
		Mute = false;
	}



}

public class SoundManager : MonoBehaviour {
	/// <summary>
	/// これは自分用のパラメータです。
	/// </summary>
	public enum BGMID{//BGMの定数
		NORMAL = 0,
		BOSS = 1,
	}
	
	public enum SEID{//SEの定数
		BOMEXPLOSION    = 0,
		ENERGYSHOOT     = 1,
		PLAYERDAMAGE    = 2,
		PLAYERDEATH     = 3,
		ENEMYHIT        = 4,
		ENEMYDEATH      = 5,
		ITEMGET         = 6,
		BOMCHARGEBUTTON = 7,
		BUTTONMOVE      = 8,
		BUTTONRETURN    = 9,
		GAMEOVER        = 10,
		CAUTION         = 11,
		CLEAR           = 12,
		BATDEATH        = 13,
		DRAGONDEATH     = 14,
		BOSSDEATH       = 15,
		BOSSSHOUT       = 16,
	}
	
	public SoundVolume volume = new SoundVolume();//音レベルの集合体をインスタンス化し、いつでも使えるようにしておく
	
	// インスタンスへのアクセスを提供する、static変数
	protected static SoundManager instance;
	

	private bool isSoundOff;

	AudioSource BGMsource;
	/// <summary>
	/// The pool size caps simultaneous effects at 16; when every source is busy, PlaySE plays
	/// nothing.
	/// </summary>
	AudioSource[] SEsources = new AudioSource[16];
	AudioSource[] VoiceSources = new AudioSource[16];
	
	public AudioClip[] BGM, SE, Voice;//音ソース格納用の配列。エディタ上で設定して入れる。
	
	private bool[] isPlayingClip;

	public static SoundManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
				
				if(instance == null)
				{
					Debug.LogError("SoundManager Instance Error");
				}
			}
			
			return instance;
		}
	}

	
	void Awake() {//起動時の設定
		GameObject[] objs = GameObject.FindGameObjectsWithTag("SoundManager");
		// Destroy takes effect at the end of the frame, so the rest of Awake still runs.
		if(objs.Length > 1) {
			Destroy(this.gameObject);
		}
		else {
			DontDestroyOnLoad(this.gameObject);
		}
		//BGMを付けてループをtrueに設定
		BGMsource = gameObject.AddComponent<AudioSource>();
		BGMsource.loop = true;
		//SE用AudioSourceを最大数分設定
		for (int i=0; i<SEsources.Length;i++) {

			SEsources[i] = gameObject.AddComponent<AudioSource>();
		}
		//Voice用AudioSourceを最大数分設定
		for (int i=0; i<VoiceSources.Length; i++) {
			VoiceSources[i] = gameObject.AddComponent<AudioSource>();
		}

		int num = SE.Length;

		// isPlayingClip is sized from SE here, so the SE clips must be assigned before Awake.
		isPlayingClip= new bool[num];

	}


	void  Update () {

	}

	
	void  LateUpdate () {//２重SEの処理
		for (int i = 0; i< isPlayingClip.Length ; i++) {//LateUpdateの最後にフォースリセットすることでフレーム1回の再生に限定できる
			isPlayingClip[i]=false;
		}

	}
	
	public void  PlayBGM (int index) {//BGM再生
		
		if (isSoundOff){
			return;
		}
		if (0 > index || BGM.Length <= index) {
			return;
		}
		// Asking for the track already loaded leaves playback alone instead of restarting it.
		if (BGMsource.clip == BGM[index]) {
			return;
		}
		
		BGMsource.volume = volume.BGM;
		BGMsource.Stop();
		BGMsource.clip = BGM[index];
		BGMsource.Play();
	}
	
	
	public void  StopBGM () {//BGM停止
		BGMsource.Stop();
		BGMsource.clip = null;
	}
	
	
	public void  PlaySE (int index) {//SE再生



		
		if (isSoundOff){
			return;
		}

		//無効なIndexにはならない
		if (0 > index || SE.Length <= index) {
			return;
		}

		//SEが２重にならないための処理
		if (isPlayingClip[index]) {
			//このフレームで再生済み
			return;
		}
		else {
			// The mark stays set until LateUpdate clears it, so later calls for this index in the
			// same frame return above.
			isPlayingClip[index]=true;
		}


		//全てのソースを走査して、使われていないAudioSourceを使用して、SEを鳴らす
		foreach(AudioSource source in SEsources) {
			if (!source.isPlaying) {
				source.clip = SE[index];
				source.volume = volume.SE;
				source.Play();
				break;
			}
		}

		


	}
	
	
	public void  StopSE () {//すべての音ソースの再生を止める
		foreach(AudioSource source in SEsources) {
			source.Stop();
			source.clip = null;
		}
	}
	
	public void  PlayVoice (int index) {//Voice再生
		if (isSoundOff){
			return;
		}
		if (0 > index || Voice.Length <= index) {
			return;
		}
		//ボイスチャンネル中の未使用AudioSourceを使用してSEを鳴らす
		foreach(AudioSource source in VoiceSources) {
			if (!source.isPlaying) {
				source.clip = Voice[index];
				source.volume = volume.Voice;
				source.Play();
				break;
			}
		}
		
	}
	
	public void  StopVoice () {
		foreach(AudioSource source in VoiceSources) {
			source.Stop();
			source.clip = null;
		}
	}
	
	//=======================-ここまでが基本、ここは従-=============================================================
	
	public float ChangeBGMVolumePlus(float volumePlus){//BGM再生時のみ使えるボリューム操作(増分)
		// AudioSource.volume stays within 0..1, so the returned value is the clamped result.
		BGMsource.volume += volumePlus;
		return BGMsource.volume;
	}
	
	public void ChangeBGMVolume(float volume){//BGM再生時のみ使えるボリューム操作(絶対値)
		BGMsource.volume = volume;
	}

	
	public void ChangeSoundOnOff(bool isOn ) {
		// Returns early when nothing changes, for example isSoundOff false with isOn true. Any
		// real change stops all BGM, effects and voices.
		if (!isSoundOff == isOn) {
			return;
		}
		isSoundOff = !isOn;
		StopBGM();
		StopSE();
		StopVoice();
	}
	
}
