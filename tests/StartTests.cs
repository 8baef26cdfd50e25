/*
 * xUnit tests that start scenes through Play and EngineHost, then check what AppManager and
 * SoundManager leave behind: saved settings read back by a new AppManager, the first state of the
 * title and game scenes, and single managers kept across a scene load.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	[Fact]
	public void SavedBestScoreSoundSwitchAndPlayCountAreReadBackByANewAppManager()
	{
		Play.Start("GameScene");
		AppManager first = AppManager.Instance;
		Assert.True(first.Tutorialflag);
		first.SaveBestScore(1234);
		first.SaveSoundSettings(true);

		// Passing freshPrefs: false keeps what the first start saved, so the new AppManager has to
		// read those values back.
		Play.Start("Title", freshPrefs: false);
		AppManager next = AppManager.Instance;
		Assert.NotSame(first, next);
		Assert.Equal(1234, next.BestScore);
		Assert.True(next.isSoundOff);
		Assert.False(next.Tutorialflag);
	}

	[Fact]
	public void TitleSceneStartsWithTheSoundSwitchOnAndTheTutorialHidden()
	{
		Play.Start("Title");
		Assert.True(Play.Get<Toggle>("SoundToggle").isOn);
		Assert.Null(GameObject.Find("TutorialPanel"));
		Assert.Equal(1, Play.Count("SoundManager"));
		Assert.NotNull(AppManager.Instance);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void GameSceneStartsInTheTutorialWithFullHPAndCountsThePlay()
	{
		Play.Start("GameScene");
		Assert.Equal(GameScenePhase.TUTORIAL, AppManager.GamePhase);
		Assert.NotNull(GameObject.Find("TutorialUIPanel"));
		Assert.Null(GameObject.Find("CautionPanel"));
		Slider hp = Play.Get<Slider>("HPSlider");
		// Full HP means the value equals maxValue, both 200.
		Assert.Equal(200, hp.value);
		Assert.Equal(200, hp.maxValue);
		// One game start counts one play, read with 0 as the default for a missing key.
		Assert.Equal(1, PlayerPrefs.GetInt("PlayCount", 0));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void OneAppManagerAndOneSoundManagerAreKeptAcrossSceneLoads()
	{
		Play.Start("Title");
		AppManager am = AppManager.Instance;
		SoundManager sm = SoundManager.Instance;
		Application.LoadLevel("GameScene");
		// Advancing the engine lets the requested load finish before the checks.
		EngineHost.Run(0.1f);
		Assert.Equal("GameScene", EngineHost.SceneName);
		Assert.Same(am, AppManager.Instance);
		// If AppManager is a Unity object, this overloaded != also fails for a destroyed instance,
		// which Assert.Same cannot detect.
		Assert.True(am != null);
		Assert.Same(sm, SoundManager.Instance);
		Assert.Equal(1, Play.Count("SoundManager"));
	}
}
