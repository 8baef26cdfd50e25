using UnityEngine;
using System;

public enum GameScenePhase {
	TUTORIAL,
	GAME,
	PAUSE,
	CONTINUE,
	GAMECLEAR,
	GAMEOVER
}

/// <summary>
/// One object kept across scene loads. Holds the game scene's phase, level, round and score, the
/// saved best score, sound switch and play count, and the ad services.
/// </summary>
public class AppManager : SingletonMonoBehaviour<AppManager> {

	public enum GameState {
		GameLoading,
		GameReady,
		Playing,
		Pause,
		Select
	}

	public static GameScenePhase GamePhase;
	public static int GameLevel;
	public static int GameRound;

	public int GameScore;
	public int BestScore;
	public bool isSoundOff;
	// True while no game has been played yet. Taken anew once a scene has loaded, before its Start
	// methods, so GamesController and MyGUI see the same value although the play count goes up
	// in between.
	public bool Tutorialflag;
	public GameState gamestate;
	public PlayData data = new PlayData();
	public AdServices ads = new AdServices();

	void Awake() {
		// A scene that holds its own AppManager keeps the one already there.
		if (Instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		BestScore = PlayerPrefs.GetInt("BestScore", 0);
		isSoundOff = PlayerPrefs.GetInt("SoundOff", 0) == 1;
		Tutorialflag = data.PlayCount == 0;
	}

	void OnLevelWasLoaded(int level) {
		Tutorialflag = data.PlayCount == 0;
	}

	public void SaveBestScore(int score) {
		BestScore = score;
		PlayerPrefs.SetInt("BestScore", score);
		PlayerPrefs.Save();
	}

	public void SaveSoundSettings(bool soundOff) {
		isSoundOff = soundOff;
		PlayerPrefs.SetInt("SoundOff", soundOff ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void LoadWebConfig(Action callback) {
		ads.LoadWebConfig(callback);
	}
}

/// <summary>
/// The saved play count.
/// </summary>
public class PlayData {

	public int PlayCount {
		get { return PlayerPrefs.GetInt("PlayCount", 0); }
	}

	public void CountUpPlayCount() {
		PlayerPrefs.SetInt("PlayCount", PlayCount + 1);
		PlayerPrefs.Save();
	}
}
