/*
 * Tests pickups and special enemies in the game scene: the boss's bullet attack, the item carrier,
 * the items it drops, the rare enemy and the score-up bonus. Enemies are made from the
 * GamesController prefabs with Object.Instantiate or Play.Spawn and driven by SendMessage. Damage
 * goes through Play.Hit or a player bullet. Results are read from CharacterStatus on the player
 * and the enemies and from the HUD texts, sliders and animators, with the player's full HP at 200.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// These run in the tutorial phase, where nothing spawns but what a test makes.
public class PickupTests
{
	[Fact]
	public void BossAttackQueuesThreeBulletsAndFiresThemAtThePlayer()
	{
		Play.Start("GameScene");
		GameObject boss = Play.Spawn(Play.Games.BossEnemy, new Vector3(0, 0, 10), EnemyLevel.LOW);
		EngineHost.Frame();
		// Setting attackTrigger1 directly starts the attack without waiting for the boss to choose
		// it.
		boss.GetComponent<Animator>().SetTrigger("attackTrigger1");
		EngineHost.Run(0.6f);
		// After 0.6 s three bullets exist and the boss has stopped, with agent speed 0.
		GameObject[] bullets = System.Array.ConvertAll(Object.FindObjectsOfType(typeof(BulletAI)), b => ((BulletAI)b).gameObject);
		Assert.Equal(3, bullets.Length);
		Assert.Equal(0, boss.GetComponent<NavMeshAgent>().speed);
		// The bullets hold where they were queued for at least 0.5 s and then move, and the boss
		// walks again at speed 0.5.
		Vector3 queued = bullets[0].transform.position;
		EngineHost.Run(0.5f);
		Assert.Equal(queued, bullets[0].transform.position);
		EngineHost.Run(1);
		Assert.NotEqual(queued, bullets[0].transform.position);
		Assert.Equal(0.5f, boss.GetComponent<NavMeshAgent>().speed);
		// Eight more seconds let the bullets reach the player, leaving HP below the full 200.
		EngineHost.Run(8);
		Assert.True(Play.Player.HP < 200);
	}
}

public class ItemTests
{
	[Fact]
	public void ShotDownCarrierDropsItsItemWhichRisesAndHealsThePlayer()
	{
		Play.Start("GameScene");
		// HP drops to 100 first, so the heal can be seen.
		Play.Hit(GameObject.Find("Player"), 100);
		GameObject carrier = (GameObject)Object.Instantiate(Play.Games.ItemCarryEnemy, new Vector3(25, 3, 6), Quaternion.identity);
		// SetItemType chooses what the carrier drops.
		carrier.SendMessage("SetItemType", ItemType.LIFERECOVERY);
		EngineHost.Run(1);
		// The carrier flies in from x 25.
		Assert.True(carrier.transform.position.x < 24);
		// 20 damage shoots it down, scoring 500 and dropping the life recovery item.
		Play.Hit(carrier, 20);
		Assert.Equal("500", Play.Get<Text>("ScoreText").text);
		GameObject item = GameObject.Find("LifeRecoveryItem(Clone)");
		Assert.NotNull(item);
		// Within 4 s the item rises away and heals 50, taking HP from 100 to 150; the slider
		// follows and the recovery effect flag is set.
		EngineHost.Run(4);
		Assert.True(item == null);
		Assert.Equal(150, Play.Player.HP);
		Assert.Equal(150, Play.Get<Slider>("HPSlider").value);
		Assert.True(Play.Get<Animator>("LifeRecoveryEffect").GetBool("LifeRecoveryEffectTrigger"));
	}

	[Fact]
	public void ItemsAreCappedAtFullHPAGaugeOf100And30SecondsOfScoreUpAndAttackUp()
	{
		Play.Start("GameScene");
		GameObject player = GameObject.Find("Player");
		CharacterStatus status = Play.Player;
		Play.Hit(player, 10);
		// 190 + 50 is capped at the full 200.
		player.SendMessage("SetItem", new ItemInfo(ItemType.LIFERECOVERY, 50, 0, 0, 0));
		Assert.Equal(200, status.HP);
		status.PowerGage = 80;
		// 80 + 50 is capped at 100, the bomb slider follows, and the gauge effect is set through
		// the same bool name as life recovery.
		player.SendMessage("SetItem", new ItemInfo(ItemType.POWERGAGEUP, 0, 50, 0, 0));
		Assert.Equal(100, status.PowerGage);
		Assert.Equal(100, Play.Get<Slider>("BomSlider").value);
		Assert.True(Play.Get<Animator>("BomGageEffect").GetBool("LifeRecoveryEffectTrigger"));
		// Two 20 s score-ups are capped at 30 s, and attack-up is capped the same way.
		player.SendMessage("SetItem", new ItemInfo(ItemType.SCOREUP, 0, 0, 20, 0));
		player.SendMessage("SetItem", new ItemInfo(ItemType.SCOREUP, 0, 0, 20, 0));
		Assert.Equal(30, status.ScoreUp);
		player.SendMessage("SetItem", new ItemInfo(ItemType.ATKUP, 0, 0, 0, 20));
		player.SendMessage("SetItem", new ItemInfo(ItemType.ATKUP, 0, 0, 0, 20));
		Assert.Equal(30, status.AtkPowerUp);
		Assert.True(Play.Get<Animator>("AtkUpImage").GetBool("LifeRecoveryEffectTrigger"));
	}

	[Fact]
	public void RareEnemyCrossesAndScoresByItsLevelAndRoundWhenShotDown()
	{
		Play.Start("GameScene");
		AppManager.GameRound = 1;
		// Starts on the left at x -25, turned to face +x.
		GameObject rare = (GameObject)Object.Instantiate(Play.Games.RareEnemy, new Vector3(-25, 0.88f, 6), Quaternion.Euler(0, 90, 0));
		rare.SendMessage("setEnemyLevel", EnemyLevel.MIDDLE);
		// One second on it has crossed to the right of x -21.
		EngineHost.Run(1);
		Assert.True(rare.transform.position.x > -21);
		GameObject bullet = (GameObject)Object.Instantiate(Play.Get<PlayerCtr>("Player").Bullet, rare.transform.position, Quaternion.identity);
		// A player bullet given 100 HP and attack power, placed on the rare enemy, kills it within
		// one frame.
		bullet.GetComponent<CharacterStatus>().HP = bullet.GetComponent<CharacterStatus>().AtkPower = 100;
		EngineHost.Frame();
		Assert.True(rare.GetComponent<CharacterStatus>().died);
		// At MIDDLE level in round 1 it scores 20,000 on the HUD, and it is removed within 5 s.
		Assert.Equal("20,000", Play.Get<Text>("ScoreText").text);
		EngineHost.Run(5);
		Assert.True(rare == null);
	}

	[Fact]
	public void ScoreIsTripledWhileScoreUpLasts()
	{
		Play.Start("GameScene", played: true);
		Play.Controller.SendMessage("SetScore", 100);
		Assert.Equal("100", Play.Get<Text>("ScoreText").text);
		// A 3 s score-up makes the next 100 add 300, so the score goes from 100 to 400.
		GameObject.Find("Player").SendMessage("SetItem", new ItemInfo(ItemType.SCOREUP, 0, 0, 3, 0));
		EngineHost.Frame();
		Play.Controller.SendMessage("SetScore", 100);
		Assert.Equal("400", Play.Get<Text>("ScoreText").text);
		// Once the score-up runs out a 100 adds only 100, and AppManager's GameScore matches the
		// shown 500.
		EngineHost.Run(3);
		Play.Controller.SendMessage("SetScore", 100);
		Assert.Equal("500", Play.Get<Text>("ScoreText").text);
		Assert.Equal(500, AppManager.Instance.GameScore);

		// A second score-up or attack-up while one lasts adds only its own seconds.
		GameObject player = GameObject.Find("Player");
		player.SendMessage("SetItem", new ItemInfo(ItemType.SCOREUP, 0, 0, 3, 0));
		player.SendMessage("SetItem", new ItemInfo(ItemType.ATKUP, 0, 0, 0, 3));
		// 3 s plus 3 s is 6 s from the first pickup, so 6.1 s later both bonuses have run out.
		EngineHost.Run(1);
		player.SendMessage("SetItem", new ItemInfo(ItemType.SCOREUP, 0, 0, 3, 0));
		player.SendMessage("SetItem", new ItemInfo(ItemType.ATKUP, 0, 0, 0, 3));
		EngineHost.Run(5.1f);
		Assert.Equal(0, Play.Player.ScoreUp);
		Assert.Equal(0, Play.Player.AtkPowerUp);
	}
}
