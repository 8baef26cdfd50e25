/*
 * Tests the game scene's phase flow through the Play helpers: each test starts the scene, drives
 * the GameController with SendMessage, steps the engine by frames or seconds, and reads back
 * AppManager's static phase, level and round, the UI texts and the looping BGM clip. Starting with
 * played: true saves a play count first, so the tutorial is skipped. A large player HP keeps the
 * player alive while enemies spawn. Play.ClearField destroys every enemy, boss and carrier and
 * then runs two frames, which is what lets a wave or a level end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	[Fact]
	public void FirstPlayHasTheTutorialAndLaterPlaysGoStraightIn()
	{
		// On fresh prefs with no saved play count the scene opens in the tutorial, with no BGM
		// playing.
		Play.Start("GameScene");
		Assert.Equal(GameScenePhase.TUTORIAL, AppManager.GamePhase);
		Assert.Null(Play.Bgm());
		Play.Controller.SendMessage("Tutorial2Game");
		EngineHost.Frame();
		Assert.Equal(GameScenePhase.GAME, AppManager.GamePhase);
		Assert.Null(GameObject.Find("TutorialUIPanel"));
		Assert.Equal("1", Play.Get<Text>("LvNumText").text);
		Assert.Equal("BGM_Normal", Play.Bgm());

		// Game over and retry must not bring the tutorial back within the same run.
		Play.Controller.SendMessage("GameOver");
		Play.Controller.SendMessage("RetryButton");
		EngineHost.Run(1);
		Assert.Equal(GameScenePhase.GAME, AppManager.GamePhase);
		Assert.Null(GameObject.Find("TutorialUIPanel"));
		Assert.Equal("BGM_Normal", Play.Bgm());

		// Keeping the saved prefs from the first run makes this a later play, so the scene opens
		// straight into the game.
		Play.Start("GameScene", freshPrefs: false);
		Assert.Equal(GameScenePhase.GAME, AppManager.GamePhase);
		Assert.NotNull(GameObject.Find("GameUIPanel"));
		Assert.Null(GameObject.Find("TutorialUIPanel"));
		Assert.Equal("BGM_Normal", Play.Bgm());
	}

	[Fact]
	public void NormalPhaseSpawnsOneEnemyEvery240OverEnemyMakeSpeedFrames()
	{
		Play.Start("GameScene", played: true);
		// A huge HP keeps the player alive, so death cannot stop the spawning.
		Play.Player.HP = 100000;
		Play.Controller.SendMessage("SetEnemyMakeSpeed", 12);
		EngineHost.Run(5);
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		// With EnemyMakeSpeed 12 a spawn comes every 240 / 12 = 20 frames; Start's one frame plus
		// the 300 frames of Run(5) at 60 a second makes 301 frames, and integer division gives 301
		// / 20 = 15 enemies.
		Assert.Equal(301 / 20, enemies.Length);
		Assert.All(enemies, e => Assert.Contains(e.name, new[] { "GoblinEnemy(Clone)", "SkyEnemy(Clone)" }));
	}

	// What each new enemy is: its prefab, and its level told by its HP, or by its tint for sky enemies.
	static SortedSet<string> Spawned(int level, float seconds)
	{
		Play.Start("GameScene", played: true);
		Play.Player.HP = 1000000;
		AppManager.GameLevel = level;
		Play.Controller.SendMessage("SetEnemyMakeSpeed", 20);
		HashSet<GameObject> seen = new HashSet<GameObject>();
		SortedSet<string> kinds = new SortedSet<string>();
		// Steps seconds * 60 single frames and checks after each one, so every enemy is recorded
		// when it appears, even if it leaves the field later.
		for (int i = 0; i < seconds * 60; i++)
		{
			EngineHost.Frame();
			// seen.Add is true only for an object not met before, so each enemy is described once;
			// the label drops "Enemy(Clone)" from the name, giving e.g. "Goblin 10" or "Sky 1.00",
			// and the set drops repeated labels.
			foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy").Where(seen.Add))
				kinds.Add(e.name.Replace("Enemy(Clone)", "") + " " + (e.name.StartsWith("Sky")
					? e.GetComponentInChildren<SkinnedMeshRenderer>().material.color.r.ToString("F2")
					: e.GetComponent<CharacterStatus>().HP.ToString()));
		}
		return kinds;
	}

	[Fact]
	public void EachLevelSpawnsByItsRowAndEachTypesThreeColumnsAreItsThreeLevels()
	{
		Assert.Equal(new[] { "Goblin 10", "Sky 1.00" }, Spawned(0, 10));
		Assert.Equal(new[] { "Goblin 10", "Goblin 20", "Goblin 30", "Sky 0.91", "Sky 1.00" }, Spawned(3, 10));
		// The set compares strings, not numbers, so "MiniGolem 50" sorts after "MiniGolem 150";
		// level 9 runs for 14 s here rather than 10.
		Assert.Equal(new[] { "Cyclop 30", "Cyclop 60", "Cyclop 90", "Goblin 10", "Goblin 20", "Goblin 30",
			"MiniGolem 100", "MiniGolem 150", "MiniGolem 50", "Sky 0.00", "Sky 0.91", "Sky 1.00" }, Spawned(9, 14));
	}

	[Fact]
	public void BossWaveComesAfterTheNormalPhaseAndAnEmptyFieldThenTheLevelGoesUp()
	{
		Play.Start("GameScene", played: true);
		Play.Player.HP = 100000;
		// 15.1 s plays out the normal phase; the warning panel shows only once the field is then
		// empty.
		EngineHost.Run(15.1f);
		Play.ClearField();
		Assert.NotNull(GameObject.Find("CautionPanel"));
		Assert.Equal(GameScenePhase.GAME, AppManager.GamePhase);
		// 1.9 s after the warning no enemy has come yet; by 2.1 s the panel is gone and the wave
		// of 4 is on the field.
		EngineHost.Run(1.9f);
		Assert.Equal(0, Play.Count("Enemy"));
		EngineHost.Run(0.2f);
		Assert.Null(GameObject.Find("CautionPanel"));
		Assert.Equal(4, Play.Count("Enemy"));
		// A further second adds no enemy, so the wave spawns once, and the level does not rise
		// while its enemies live.
		EngineHost.Run(1);
		Assert.Equal(4, Play.Count("Enemy"));
		Assert.Equal(0, AppManager.GameLevel);

		// Clearing the wave raises the level to 1; LvNumText shows the level plus one, and level 1
		// sets the spawn speed to 5.
		Play.ClearField();
		Assert.Equal(1, AppManager.GameLevel);
		Assert.Equal("2", Play.Get<Text>("LvNumText").text);
		Assert.Equal(5, Play.Games.EnemyMakeSpeed);
		Assert.Equal("BGM_Normal", Play.Bgm());
	}
}

public class BossPhaseTests
{
	[Fact]
	public void ClearingTheLastLevelsBossWaveIsAGameClearIntoTheNextRound()
	{
		Play.Start("GameScene", played: true);
		Play.Player.HP = 100000;
		// Level 9 is the last level, so its boss wave brings the boss BGM, one boss and 15
		// enemies.
		AppManager.GameLevel = 9;
		EngineHost.Run(15.1f);
		Play.ClearField();
		Assert.Equal("BGM_Boss", Play.Bgm());
		EngineHost.Run(2.1f);
		Assert.Equal(1, Play.Count("Boss"));
		Assert.Equal(15, Play.Count("Enemy"));

		// Clearing it ends the round: the clear count shows 1, the level goes back to 0 and the
		// round goes to 1.
		Play.ClearField();
		Assert.Equal(GameScenePhase.GAMECLEAR, AppManager.GamePhase);
		Assert.Equal("1", Play.Get<Text>("ClearCountNumText").text);
		Assert.NotNull(GameObject.Find("PlayerRecoveryButton"));
		Assert.Equal(0, AppManager.GameLevel);
		Assert.Equal(1, AppManager.GameRound);

		// The rewarded recovery fills HP from 50 to the full 200.
		Play.Player.HP = 50;
		Play.Controller.SendMessage("RewardRecoveryButton");
		Assert.Equal(200, Play.Player.HP);
		Play.Controller.SendMessage("GameClear2Game");
		EngineHost.Frame();
		Assert.Equal(GameScenePhase.GAME, AppManager.GamePhase);
		// With round 1 and level 0 the label reads "2 - 1", each value shown plus one.
		Assert.Equal("2 - 1", Play.Get<Text>("LvNumText").text);
		Assert.Null(GameObject.Find("GameClearPanel"));
	}

	[Fact]
	public void GameClearHidesTheRecoveryButtonWithoutARewardedAd()
	{
		Play.Start("GameScene", played: true);
		// With no rewarded ad ready, the clear screen leaves out the recovery button.
		AppManager.Instance.ads.RewardedReady = false;
		Play.Controller.SendMessage("GameClear");
		Assert.NotNull(GameObject.Find("GameClearPanel"));
		Assert.Null(GameObject.Find("PlayerRecoveryButton"));
	}

	[Fact]
	public void ABossFightWithoutDamageBringsTheRareEnemyAndTheItemCarrierComesAtItsLevel()
	{
		Play.Start("GameScene", played: true);
		AppManager.GameLevel = 5;
		// ItemCarryEnemyEncountLevel is private, so reflection sets it to 5, making the carrier
		// come at the current level.
		typeof(GamesController).GetField("ItemCarryEnemyEncountLevel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.SetValue(Play.Games, 5);
		// The wave is cleared at once, so the player takes no damage; after the clear the level is
		// 6 and one carrier is out, and a frame later the rare enemy with ScorePoint 10000
		// appears.
		Play.BossWave();
		Assert.True(Play.Count("Enemy") > 0);
		Play.ClearField();
		Assert.Equal(6, AppManager.GameLevel);
		Assert.Equal(1, Play.Count("ItemCarryEnemy"));
		EngineHost.Frame();
		GameObject rare = GameObject.Find("RareEnemy(Clone)");
		Assert.NotNull(rare);
		Assert.Equal(10000, rare.GetComponent<CharacterStatus>().ScorePoint);
	}

	[Fact]
	public void StageContinueRestartsTheNormalPhaseOrRepeatsTheBossWave()
	{
		// During the normal phase: a fresh 15 s from the continue.
		Play.Start("GameScene", played: true);
		Play.Player.HP = 100000;
		EngineHost.Run(10);
		// 10 s into the normal phase a continue restarts its 15 s, so 10 s later no warning comes,
		// but after 5.2 s more, 15.2 s from the continue, it does.
		Play.Controller.SendMessage("StageContinue");
		EngineHost.Run(10);
		Play.ClearField();
		Assert.Null(GameObject.Find("CautionPanel"));
		EngineHost.Run(5.2f);
		Play.ClearField();
		Assert.NotNull(GameObject.Find("CautionPanel"));

		// After the boss wave came: the wave comes again after a new warning.
		EngineHost.Run(2.1f);
		Assert.Equal(4, Play.Count("Enemy"));
		// A continue during the boss wave removes its enemies within two frames and shows the
		// warning again; the same 4-enemy wave returns 2.1 s later and the level stays 0.
		Play.Controller.SendMessage("StageContinue");
		EngineHost.Run(2 * EngineHost.FrameTime);
		Assert.Equal(0, Play.Count("Enemy"));
		Assert.NotNull(GameObject.Find("CautionPanel"));
		EngineHost.Run(2.1f);
		Assert.Equal(4, Play.Count("Enemy"));
		Assert.Equal(0, AppManager.GameLevel);

		// Waiting for an empty field before the warning: a fresh normal phase.
		Play.Start("GameScene", played: true);
		Play.Player.HP = 100000;
		EngineHost.Run(15.1f);
		// After 15.1 s the phase waits for an empty field while enemies are still out; a continue
		// here means that clearing brings no warning and spawning resumes.
		Assert.True(Play.Count("Enemy") > 0);
		Play.Controller.SendMessage("StageContinue");
		Play.ClearField();
		Assert.Null(GameObject.Find("CautionPanel"));
		EngineHost.Run(5);
		Assert.True(Play.Count("Enemy") > 0);
	}
}
