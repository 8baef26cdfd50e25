/*
 * Tests the game scene's screens: the bomb gauge, death and continue, game over with the best
 * score, and pausing. Each test starts with played: true, so the tutorial is skipped, then drives
 * the GameController by SendMessage. It checks the player's CharacterStatus, AppManager's phase,
 * score, time scale and state, and which UI panels exist. Bom sends one bomb press per call, and
 * Die deals 250 damage, more than the full 200 HP. Tests that need game over at once turn off the
 * rewarded ad.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
	static void Bom(int presses)
	{
		for (int i = 0; i < presses; i++) Play.Controller.SendMessage("Bom");
	}

	[Fact]
	public void BombChargedTo100DrainsThenHitsEveryEnemyTheBossAndTheCarrierFor100()
	{
		Play.Start("GameScene", played: true);
		GameObject goblin = Play.Spawn(Play.Games.GroundEnemy1, new Vector3(0, 0, 8), EnemyLevel.LOW);
		GameObject boss = Play.Spawn(Play.Games.BossEnemy, new Vector3(0, 0, 15), EnemyLevel.LOW);
		GameObject carrier = (GameObject)Object.Instantiate(Play.Games.ItemCarryEnemy, new Vector3(25, 3, 6), Quaternion.identity);
		carrier.SendMessage("SetItemType", ItemType.POWERGAGEUP);
		EngineHost.Frame();
		// 50 presses fill the gauge at 2 a press to 100 and swap the charge button for the shoot
		// button.
		Bom(50);
		Assert.Equal(100, Play.Player.PowerGage);
		Assert.Equal(100, Play.Get<Slider>("BomSlider").value);
		Assert.NotNull(GameObject.Find("BomShootButton"));
		Assert.Null(GameObject.Find("BomChargeButton"));
		// A full gauge drains to 0 within a second.
		EngineHost.Run(1);
		Assert.Equal(0, Play.Player.PowerGage);
		Assert.Equal(0, Play.Get<Slider>("BomSlider").value);

		// A press at 0 fires the bomb and brings the charge button back.
		Bom(1);
		Assert.NotNull(GameObject.Find("BomParticle(Clone)"));
		Assert.NotNull(GameObject.Find("BomChargeButton"));
		// By 0.6 s the bomb has killed the goblin and the carrier, which drops its POWERGAGEUP
		// item, and the boss is left at 200 HP.
		EngineHost.Run(0.6f);
		Assert.True(goblin.GetComponent<CharacterStatus>().died);
		Assert.Equal(200, boss.GetComponent<CharacterStatus>().HP);
		Assert.True(carrier.GetComponent<CharacterStatus>().died);
		Assert.NotNull(GameObject.Find("GageUpItem(Clone)"));
	}

	[Fact]
	public void BombPressesWhileTheGaugeDrainsAreIgnored()
	{
		Play.Start("GameScene", played: true);
		// Half a second into the drain the gauge is between 0 and 50.
		Bom(50);
		EngineHost.Run(0.5f);
		int gauge = Play.Player.PowerGage;
		Assert.InRange(gauge, 0, 50);
		// Presses while the gauge drains neither change it nor fire the bomb.
		Bom(5);
		Assert.Equal(gauge, Play.Player.PowerGage);
		Assert.Null(GameObject.Find("BomParticle(Clone)"));
		// The shoot button's x scale is 0.5 + (100 - gauge) / 200, so a gauge of 40 gives 0.8.
		Assert.Equal(0.5f + (100 - gauge) / 200f, GameObject.Find("BomShootButton").transform.localScale.x, 3);
	}

	static void Die()
	{
		// 250 is more than the full 200 HP, so one hit kills.
		Play.Hit(GameObject.Find("Player"), 250);
	}

	[Fact]
	public void DeathOpensTheContinueScreenAndBothContinuesBringTheStageBackWithFullHP()
	{
		Play.Start("GameScene", played: true);
		EngineHost.Run(5);
		Assert.True(Play.Count("Enemy") > 0);
		// Death opens the continue panel and shows HP at 0.
		Die();
		Assert.Equal(GameScenePhase.CONTINUE, AppManager.GamePhase);
		Assert.Equal(0, Play.Get<Slider>("HPSlider").value);
		Assert.True(Play.Get<Animator>("ContinuePanel").GetBool("DeadTrigger"));
		// About 3 s into the countdown it reads 7.
		EngineHost.Run(3.05f);
		Assert.Equal("7", Play.Get<Text>("ContinueTimeText").text);
		// Continuing clears the enemies and refills HP to 200.
		Play.Controller.SendMessage("ContinueButton");
		EngineHost.Frame();
		Assert.Equal(GameScenePhase.GAME, AppManager.GamePhase);
		Assert.Null(GameObject.Find("ContinuePanel"));
		Assert.Equal(0, Play.Count("Enemy"));
		Assert.Equal(200, Play.Player.HP);
		Assert.Equal(200, Play.Get<Slider>("HPSlider").value);

		Die();
		// The rewarded continue takes effect at once, with no frame needed.
		Play.Controller.SendMessage("RewardContinueButton");
		Assert.Equal(GameScenePhase.GAME, AppManager.GamePhase);
		Assert.Equal(200, Play.Player.HP);
		Assert.False(Play.Player.died);

		Die();
		// Left alone, the countdown runs out and the game is over by 11.5 s.
		EngineHost.Run(11.5f);
		Assert.Equal(GameScenePhase.GAMEOVER, AppManager.GamePhase);
		Assert.NotNull(GameObject.Find("GameOverUIPanel"));
	}

	[Fact]
	public void WithoutARewardedAdDeathIsGameOverAtOnce()
	{
		Play.Start("GameScene", played: true);
		AppManager.Instance.ads.RewardedReady = false;
		Die();
		Assert.Equal(GameScenePhase.GAMEOVER, AppManager.GamePhase);
		Assert.NotNull(GameObject.Find("GameOverUIPanel"));
		Assert.Null(GameObject.Find("ContinuePanel"));
		// The rewarded continue is ignored once the game is over.
		Play.Controller.SendMessage("RewardContinueButton");
		Assert.Equal(GameScenePhase.GAMEOVER, AppManager.GamePhase);
	}

	[Fact]
	public void GameOverShowsTheScoreAndTheBestWhichIsSavedAcrossRuns()
	{
		Play.Start("GameScene", played: true);
		AppManager.Instance.ads.RewardedReady = false;
		// 1500 under en-US shows as "1,500"; the first score on fresh prefs is a new best, so
		// BestImage shows instead of GOBestText, and the BGM is stopped.
		Play.Controller.SendMessage("SetScore", 1500);
		Die();
		Assert.Equal("1,500", Play.Get<Text>("GOScoreText").text);
		Assert.NotNull(GameObject.Find("BestImage"));
		Assert.Null(GameObject.Find("GOBestText"));
		Assert.Null(Play.Bgm());
		// Retry resets the score and is back in the game within two frames.
		Play.Controller.SendMessage("RetryButton");
		EngineHost.Run(2 * EngineHost.FrameTime);
		Assert.Equal(0, AppManager.Instance.GameScore);
		Assert.Equal(GameScenePhase.GAME, AppManager.GamePhase);

		// The kept prefs hold the best of 1500, so a score of 100 shows "Best: 1,500" and no
		// BestImage, and going back to Title keeps BestScore.
		Play.Start("GameScene", freshPrefs: false);
		AppManager.Instance.ads.RewardedReady = false;
		Play.Controller.SendMessage("SetScore", 100);
		Die();
		Assert.Equal("100", Play.Get<Text>("GOScoreText").text);
		Assert.Equal("Best: 1,500", Play.Get<Text>("GOBestText").text);
		Assert.Null(GameObject.Find("BestImage"));
		Play.Controller.SendMessage("ReturnButton");
		EngineHost.Frame();
		Assert.Equal("Title", EngineHost.SceneName);
		Assert.Equal(1500, AppManager.Instance.BestScore);
	}

	[Fact]
	public void PauseButtonAndTheAppGoingToTheBackgroundPauseTheGame()
	{
		Play.Start("GameScene", played: true);
		// PauseButton toggles the pause; while paused timeScale is 0, so Time.time does not move
		// across a second.
		Play.Controller.SendMessage("PauseButton");
		Assert.Equal(GameScenePhase.PAUSE, AppManager.GamePhase);
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(GameObject.Find("PauseUIPanel"));
		float t = Time.time;
		EngineHost.Run(1);
		Assert.Equal(t, Time.time);
		Play.Controller.SendMessage("PauseButton");
		Assert.Equal(GameScenePhase.GAME, AppManager.GamePhase);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("PauseUIPanel"));

		// The app going to the background pauses in the same way, and PauseButton resumes it.
		Play.Controller.SendMessage("OnApplicationPause", true);
		Assert.Equal(GameScenePhase.PAUSE, AppManager.GamePhase);
		Assert.Equal(0, Time.timeScale);
		Play.Controller.SendMessage("PauseButton");
		Assert.Equal(GameScenePhase.GAME, AppManager.GamePhase);
	}

	[Fact]
	public void GamesControllerPausesResumesRetriesAndExits()
	{
		Play.Start("GameScene", played: true);
		AppManager am = AppManager.Instance;
		// OnClickPause and OnClickResume switch AppManager's gamestate as well as the time scale.
		am.gamestate = AppManager.GameState.Playing;
		Play.Controller.SendMessage("OnClickPause");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(AppManager.GameState.Pause, am.gamestate);
		Play.Controller.SendMessage("OnClickResume");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(AppManager.GameState.Playing, am.gamestate);

		// Retry from a paused game reloads GameScene, destroying the old controller, and the time
		// scale is back at 1 a frame later.
		GameObject old = Play.Controller;
		Play.Controller.SendMessage("OnClickPause");
		Play.Controller.SendMessage("OnClickRetry");
		EngineHost.Frame();
		Assert.Equal("GameScene", EngineHost.SceneName);
		Assert.True(old == null);
		EngineHost.Frame();
		Assert.Equal(1, Time.timeScale);

		Play.Controller.SendMessage("OnClickPause");
		// Exit loads Title, restores the time scale and sets the state to Select.
		Play.Controller.SendMessage("OnClickExit");
		EngineHost.Frame();
		Assert.Equal("Title", EngineHost.SceneName);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(AppManager.GameState.Select, am.gamestate);
	}
}
