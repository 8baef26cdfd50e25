/*
 * Drives the game scene frame by frame through EngineHost and checks combat outcomes: charging and
 * firing the player's bullet, shot power by charge time and with the attack-up item, ground and
 * sky enemy movement, knockback, death and score, bullets trading damage, enemy stats and tints by
 * level and round, and the game-over case. Each test starts the scene with Play.Start, spawns or
 * instantiates what it needs, then advances time with EngineHost.Run or Frame before reading
 * components back.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// These run in the tutorial phase, where nothing spawns but what a test makes.
public class CombatTests
{
	static GameObject ShootButton { get { return GameObject.Find("ShootButton"); } }

	/// <summary>
	/// Presses the shoot button, holds it for the given seconds, releases it and returns the
	/// bullet's attack power at release. The bullet is destroyed and one frame is run afterwards
	/// because Destroy only queues the object: without that frame, the next call's
	/// GameObject.Find("PlayerBullet(Clone)") could return this spent bullet instead of the new
	/// one.
	/// </summary>
	static int Charge(float seconds)
	{
		EngineHost.Pointer(ShootButton, true);
		GameObject bullet = GameObject.Find("PlayerBullet(Clone)");
		EngineHost.Run(seconds);
		EngineHost.Pointer(ShootButton, false);
		// Read right after release, so the value is the power the shot is fired with.
		int power = bullet.GetComponent<CharacterStatus>().AtkPower;
		Object.Destroy(bullet);
		EngineHost.Frame();
		return power;
	}

	[Fact]
	public void TouchDownChargesABulletAndTouchUpFiresItAtThePointer()
	{
		Play.Start("GameScene");
		Input.mousePosition = new Vector3(960, 360, 0);
		EngineHost.Pointer(ShootButton, true);
		GameObject bullet = GameObject.Find("PlayerBullet(Clone)");
		// While the button is held, the bullet stays put at z = -2 and only its scale grows: 2.5
		// after two seconds.
		Assert.Equal(-2, bullet.transform.position.z, 3);
		EngineHost.Run(2);
		Assert.Equal(2.5f, bullet.transform.localScale.x, 3);
		Assert.Equal(-2, bullet.transform.position.z, 3);
		EngineHost.Pointer(ShootButton, false);
		// (0.1 + 2 * 1.25 * 1.4) * 10 in floats: 35.99999.
		Assert.Equal(35, bullet.GetComponent<CharacterStatus>().AtkPower);
		Assert.Equal(35, bullet.GetComponent<CharacterStatus>().HP);
		EngineHost.Run(0.5f);
		// After release it flies forward; the pointer at x = 960 is right of the 1280-wide
		// screen's centre, so the bullet also moves to positive x.
		Assert.True(bullet.transform.position.z > 0);
		Assert.True(bullet.transform.position.x > 3);
	}

	[Fact]
	public void ShotPowerFollowsTheChargeStepsAndAttackUpDoublesIt()
	{
		Play.Start("GameScene");
		// The expected powers for 0.2, 0.75 and 1.5 seconds are fixed steps of charge time, not a
		// single straight-line formula.
		Assert.Equal(1, Charge(0.2f));
		Assert.Equal(8, Charge(0.75f));
		Assert.Equal(19, Charge(1.5f));
		GameObject.Find("Player").SendMessage("SetItem", new ItemInfo(ItemType.ATKUP, 0, 0, 0, 10));
		EngineHost.Frame();
		// A two-second charge gives 35 without the item. 71 rather than 70 shows the doubling is
		// applied to the unrounded 35.99999 before the fraction is dropped.
		Assert.Equal(71, Charge(2));
	}

	[Fact]
	public void GroundEnemyRisesChasesIsKnockedBackDiesFliesOffAndScores()
	{
		Play.Start("GameScene");
		// Spawned below ground at y = -0.9, the enemy rises to about -0.5 within half a second.
		GameObject goblin = Play.Spawn(Play.Games.GroundEnemy1, new Vector3(0, -0.9f, 10), EnemyLevel.LOW);
		EngineHost.Run(0.5f);
		Assert.InRange(goblin.transform.position.y, -0.6f, -0.4f);
		// Each hit of 5 lowers HP by 5: 10 after this one, 5 after the next, and the third kills
		// it.
		Play.Hit(goblin, 5);
		Assert.Equal(10, goblin.GetComponent<CharacterStatus>().HP);
		EngineHost.Run(1);
		Assert.NotNull(goblin.GetComponent<NavMeshAgent>());
		float z = goblin.transform.position.z;
		EngineHost.Run(1);
		Assert.True(goblin.transform.position.z < z - 1);
		z = goblin.transform.position.z;
		Play.Hit(goblin, 5);
		// A hit pushes the enemy back 0.5 along z, away from where it was walking.
		Assert.Equal(z + 0.5f, goblin.transform.position.z, 3);
		Assert.Equal(5, goblin.GetComponent<CharacterStatus>().HP);
		Play.Hit(goblin, 5);
		Assert.True(goblin.GetComponent<CharacterStatus>().died);
		Assert.Equal("100", Play.Get<Text>("ScoreText").text);
		EngineHost.Run(1);
		// Once dead, it is thrown far back (more than 10 units in a second) and removed within
		// four more seconds, never having touched the player.
		Assert.True(goblin.transform.position.z > z + 10);
		EngineHost.Run(4);
		Assert.True(goblin == null);
		Assert.Equal(200, Play.Player.HP);
	}

	[Fact]
	public void SkyEnemyDivesThenFliesAtThePlayerAndContactHurts()
	{
		Play.Start("GameScene");
		GameObject sky = Play.Spawn(Play.Games.SkyEnemy, new Vector3(0, 10, 10), EnemyLevel.LOW);
		EngineHost.Run(1);
		// In its first second it only drops (y between 5 and 9.9 with z unchanged); after that it
		// heads toward the player.
		Assert.InRange(sky.transform.position.y, 5, 9.9f);
		Assert.Equal(10, sky.transform.position.z, 3);
		EngineHost.Run(2.5f);
		Assert.True(sky.transform.position.z < 10);
		EngineHost.Run(8);
		Assert.True(sky == null);
		// Contact costs the player 5 of 200 HP. The HP slider shows the same value, and the flash
		// animator's trigger can still be read as set.
		Assert.Equal(195, Play.Player.HP);
		Assert.Equal(195, Play.Get<Slider>("HPSlider").value);
		Assert.True(Play.Get<Animator>("DamageFlash").GetBool("DamageFlashTrigger"));
	}

	[Fact]
	public void PlayerBulletAndEnemyTradeDamage()
	{
		Play.Start("GameScene");
		GameObject cyclop = Play.Spawn(Play.Games.GroundEnemy2, new Vector3(0, 0, 10), EnemyLevel.LOW);
		GameObject sky = Play.Spawn(Play.Games.SkyEnemy, new Vector3(10, 10, 10), EnemyLevel.LOW);
		EngineHost.Frame();
		GameObject bullet = (GameObject)Object.Instantiate(Play.Get<PlayerCtr>("Player").Bullet, cyclop.transform.position, Quaternion.identity);
		bullet.GetComponent<CharacterStatus>().HP = bullet.GetComponent<CharacterStatus>().AtkPower = 40;
		EngineHost.Frame();
		// A 40-power bullet takes the enemy to -10, so the enemy had 30 HP. The bullet's own loss
		// shows a frame later: 40 - 30 = 10.
		Assert.Equal(-10, cyclop.GetComponent<CharacterStatus>().HP);
		Assert.True(cyclop.GetComponent<CharacterStatus>().died);
		EngineHost.Frame();
		Assert.Equal(10, bullet.GetComponent<CharacterStatus>().HP);

		bullet.transform.position = sky.transform.position;
		bullet.GetComponent<CharacterStatus>().AtkPower = 4;
		EngineHost.Frame();
		// Power 4 takes the sky enemy from 10 to 6. The bullet, with 10 HP, is gone one frame
		// later.
		Assert.Equal(6, sky.GetComponent<CharacterStatus>().HP);
		EngineHost.Frame();
		Assert.True(bullet == null);
	}

	[Fact]
	public void EnemyLevelsTintAndRoundsScale()
	{
		Play.Start("GameScene");
		// Set after Start, so every spawn below uses round 2.
		AppManager.GameRound = 2;
		GamesController g = Play.Games;
		int HP(GameObject go) { return go.GetComponent<CharacterStatus>().HP; }
		// Reading through material gives each renderer its own copy, so each spawn's tint is its
		// own and the assert on a later spawn does not see an earlier one's colour.
		Color Tint(GameObject go) { return go.GetComponentInChildren<SkinnedMeshRenderer>().material.color; }
		GameObject low = Play.Spawn(g.GroundEnemy1, Vector3.zero, EnemyLevel.LOW);
		// Round 2 ground enemy HP: 40, 50 and 60 for low, middle and high.
		Assert.Equal(40, HP(low));
		Assert.Equal(5 + 6, low.GetComponent<CharacterStatus>().AtkPower);
		Assert.Equal(new Color(185f / 255f, 1, 205f / 255f), Tint(low));
		Assert.Equal(50, HP(Play.Spawn(g.GroundEnemy1, Vector3.zero, EnemyLevel.MIDDLE)));
		Assert.Equal(60, HP(Play.Spawn(g.GroundEnemy1, Vector3.zero, EnemyLevel.HIGH)));
		Assert.Equal(new Color(236f / 255f, 128f / 255f, 249f / 255f), Tint(Play.Spawn(g.GroundEnemy2, Vector3.zero, EnemyLevel.HIGH)));
		GameObject sky = Play.Spawn(g.SkyEnemy, new Vector3(0, 10, 10), EnemyLevel.HIGH);
		Assert.Equal(30, HP(sky));
		Assert.Equal(Color.cyan, Tint(sky));
		Assert.NotEqual(Tint(low), Tint(Play.Spawn(g.GroundEnemy1, Vector3.zero, EnemyLevel.MIDDLE)));
		GameObject rare = Play.Spawn(g.RareEnemy, new Vector3(-25, 1, 6), EnemyLevel.HIGH);
		Assert.Equal(33, HP(rare));
		Assert.Equal(50000, rare.GetComponent<CharacterStatus>().ScorePoint);
		// The item carrier is created directly and given its item type by message instead of
		// through Play.Spawn.
		GameObject carrier = (GameObject)Object.Instantiate(g.ItemCarryEnemy, new Vector3(25, 3, 6), Quaternion.identity);
		carrier.SendMessage("SetItemType", ItemType.POWERGAGEUP);
		Assert.Equal(22, HP(carrier));
		Assert.Equal(Color.blue * 0.6f, Tint(carrier));
	}

	[Fact]
	public void BossBulletAndPlayerBulletClashAndEachTakesTheOthersPower()
	{
		Play.Start("GameScene");
		GameObject mine = (GameObject)Object.Instantiate(Play.Get<PlayerCtr>("Player").Bullet, new Vector3(0, 5, 5), Quaternion.identity);
		GameObject theirs = (GameObject)Object.Instantiate(Play.Games.BossEnemy.GetComponent<GroundEnemyAI>().Bullet, new Vector3(0, 5, 5), Quaternion.identity);
		mine.GetComponent<CharacterStatus>().HP = mine.GetComponent<CharacterStatus>().AtkPower = 10;
		theirs.GetComponent<CharacterStatus>().HP = theirs.GetComponent<CharacterStatus>().AtkPower = 4;
		EngineHost.Run(2 * EngineHost.FrameTime);
		// Both bullets sit on the same point. After two frames the player's bullet, 10 HP, has
		// lost the boss bullet's 4. The boss bullet, with 4 HP, takes 10 and is gone one frame
		// later, leaving a hit effect.
		Assert.Equal(6, mine.GetComponent<CharacterStatus>().HP);
		EngineHost.Frame();
		Assert.True(theirs == null);
		Assert.NotNull(GameObject.Find("HitEffect(Clone)"));
	}

	[Fact]
	public void AtGameOverAGroundEnemyTouchingThePlayerIsRemovedWithoutDamage()
	{
		Play.Start("GameScene");
		// Switched to game over after Start; the enemy spawned at the origin is removed within
		// three seconds and the player keeps all 200 HP.
		AppManager.GamePhase = GameScenePhase.GAMEOVER;
		GameObject goblin = Play.Spawn(Play.Games.GroundEnemy1, new Vector3(0, 0, 0), EnemyLevel.LOW);
		EngineHost.Run(3);
		Assert.True(goblin == null);
		Assert.Equal(200, Play.Player.HP);
	}
}
