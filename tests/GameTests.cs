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
		Play.Start("GameScene");
		Assert.Equal(GameScenePhase.TUTORIAL, AppManager.GamePhase);
		Assert.Null(Play.Bgm());
		Play.Controller.SendMessage("Tutorial2Game");
		EngineHost.Frame();
		Assert.Equal(GameScenePhase.GAME, AppManager.GamePhase);
		Assert.Null(GameObject.Find("TutorialUIPanel"));
		Assert.Equal("1", Play.Get<Text>("LvNumText").text);
		Assert.Equal("BGM_Normal", Play.Bgm());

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
		Play.Player.HP = 100000;
		Play.Controller.SendMessage("SetEnemyMakeSpeed", 12);
		EngineHost.Run(5);
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		Assert.Equal(301 / 20, enemies.Length);
		Assert.All(enemies, e => Assert.Contains(e.name, new[] { "GoblinEnemy(Clone)", "SkyEnemy(Clone)" }));
	}

	[Fact]
	public void BossWaveComesAfterTheNormalPhaseAndAnEmptyFieldThenTheLevelGoesUp()
	{
		Play.Start("GameScene", played: true);
		Play.Player.HP = 100000;
		EngineHost.Run(15.1f);
		Play.ClearField();
		Assert.NotNull(GameObject.Find("CautionPanel"));
		Assert.Equal(GameScenePhase.GAME, AppManager.GamePhase);
		EngineHost.Run(1.9f);
		Assert.Equal(0, Play.Count("Enemy"));
		EngineHost.Run(0.2f);
		Assert.Null(GameObject.Find("CautionPanel"));
		Assert.Equal(4, Play.Count("Enemy"));
		EngineHost.Run(1);
		Assert.Equal(4, Play.Count("Enemy"));
		Assert.Equal(0, AppManager.GameLevel);

		Play.ClearField();
		Assert.Equal(1, AppManager.GameLevel);
		Assert.Equal("2", Play.Get<Text>("LvNumText").text);
		Assert.Equal(5, Play.Games.EnemyMakeSpeed);
		Assert.Equal("BGM_Normal", Play.Bgm());
	}
}
