/*
 * Builds the two scenes the program can load. Register gives EngineHost one builder for "Title"
 * and one for "GameScene". EngineHost.LoadScene first clears the previous scene's unkept root
 * objects, then runs the builder. Each builder creates objects with Obj, attaches and fills
 * components through Add's callback, and wires up the fields, listeners and prefabs that the game
 * scripts read. LoadScene holds back every Awake until the builder returns, so a field filled
 * after an Add is already set when Awake runs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: builds "Title" and "GameScene" from the game's own components,
/// with the objects, names, tags, prefabs and inspector values that the scripts look up.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// LoadScene passes OnLevelWasLoaded the position of the scene's name among the registered
		// keys, so with this order Title gives 0 and GameScene gives 1.
		EngineHost.AddScene("Title", Title);
		EngineHost.AddScene("GameScene", GameScene);
	}

	/// <summary>
	/// Creates a scene object. With no parent it stays a root, and LoadScene destroys it on the
	/// next load unless it is kept, taking its children with it. The tag defaults to "Untagged",
	/// and the position is set after parenting.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Adds the component and runs set on it at once, so its inspector-style values are in place
	/// before later builder steps use it. set may be null, and the component is returned for
	/// further wiring.
	/// </summary>
	static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>
	/// Makes a child that starts inactive. EngineHost.Awake skips components on inactive objects,
	/// and Program reports a hidden object as "no active object", so its commands cannot reach it
	/// until a script shows it.
	/// </summary>
	static GameObject Hidden(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.SetActive(false);
		return go;
	}

	// Each scene holds the two managers; one of each is kept across scene loads.
	static void Managers()
	{
		Add<AppManager>(Obj("AppManager"));
		// Tagged "SoundManager" because Program's show looks the music source up by that tag.
		Add<SoundManager>(Obj("SoundManager", tag: "SoundManager"), s => {
			s.BGM = new[] { new AudioClip("BGM_Normal", 120), new AudioClip("BGM_Boss", 120) };
			// Makes one clip per SEID name, in the order Enum.GetNames gives (sorted by the enum's
			// values), each named "SE_" plus the name. A new SEID member therefore gets its clip
			// here with no further change.
			s.SE = Enum.GetNames(typeof(SoundManager.SEID)).Select(n => new AudioClip("SE_" + n, 1)).ToArray();
			s.Voice = new[] { new AudioClip("Voice", 1) };
		});
	}

	static void Fade()
	{
		Add<Fadeinout>(Obj("Fade"), f => f.texture = new Texture2D(1, 1));
	}

	static Image[] TutorialImages(GameObject panel)
	{
		// Range(1, 4) yields 1 to 4, so this makes TutorialImage1 to TutorialImage4 under the
		// panel, holding the JPTutorial sprites. Callers index the result from 0 to 3.
		return Enumerable.Range(1, 4).Select(i => Add<Image>(Obj("TutorialImage" + i, panel), m => m.sprite = new Sprite("JPTutorial" + i))).ToArray();
	}

	static Sprite[] EnglishSprites()
	{
		// The same four numbers as English sprites that belong to no object; they are only handed
		// to the GUI scripts as the ENTutorial fields.
		return Enumerable.Range(1, 4).Select(i => new Sprite("ENTutorial" + i)).ToArray();
	}

	public static void Title()
	{
		Managers();
		Add<Camera>(Obj("Main Camera", tag: "MainCamera", y: 1, z: -10));
		GameObject canvas = Obj("Canvas");
		Add<CanvasScaler>(canvas, c => c.referenceResolution = new Vector2(1280, 720));
		Toggle toggle = Add<Toggle>(Obj("SoundToggle", canvas));
		GameObject panel = Hidden("TutorialPanel", canvas);
		Image[] images = TutorialImages(panel);
		Sprite[] en = EnglishSprites();
		TitleGUIController title = Add<TitleGUIController>(Obj("TitleGUI"), t => {
			t.SoundToggle = toggle;
			t.TutorialPanel = panel;
			t.TutorialImage1 = images[0]; t.TutorialImage2 = images[1]; t.TutorialImage3 = images[2]; t.TutorialImage4 = images[3];
			t.ENTutorial1 = en[0]; t.ENTutorial2 = en[1]; t.ENTutorial3 = en[2]; t.ENTutorial4 = en[3];
		});
		// The listener is added only after the controller exists, because it is bound to that
		// instance's SetSoundSettings.
		toggle.onValueChanged.AddListener(title.SetSoundSettings);
		Fade();
	}

	// A prefab character: stats, animator, a sphere collider and a body child that takes tints.
	static GameObject Character(string name, string tag, int hp, int atk, int score, float radius)
	{
		// Prefab base for every enemy. The up values are half the base ones by integer division:
		// attack 5 and score 100 give 2 and 50, and attack 15 and score 500 give 7 and 250.
		GameObject p = EngineHost.Prefab(name);
		p.tag = tag;
		Add<CharacterStatus>(p, s => {
			s.HP = hp;
			s.AtkPower = atk;
			s.ScorePoint = score;
			s.AtkPowerUp = atk / 2;
			s.ScoreUp = score / 2;
		});
		Add<Animator>(p);
		Add<Collider>(p, c => c.radius = radius);
		// The material sits on a Body child named after the prefab, beside SetMatrialColor, not on
		// the prefab root.
		GameObject body = Obj("Body", p);
		Add<SkinnedMeshRenderer>(body, r => r.sharedMaterial = new Material(name));
		Add<SetMatrialColor>(body);
		return p;
	}

	static GameObject Ground(string name, string tag, EnemyType type, int hp, int atk, int score, float speed, GameObject bullet = null)
	{
		// Every ground enemy gets radius 0.8 and the same hitback, flyaway and grow values; only
		// the boss is passed a bullet.
		GameObject p = Character(name, tag, hp, atk, score, 0.8f);
		Add<GroundEnemyAI>(p, g => {
			g.enemyType = type;
			g.hitbackDistance = 0.5f;
			g.Speed = speed;
			g.FlyawaySpeed = 1;
			g.GrowDistance = -0.1f;
			g.Bullet = bullet;
		});
		return p;
	}

	static GameObject Bullet(string name, BulletType type, float speed, GameObject hitEffect)
	{
		// Bullets carry a CharacterStatus with HP 1 and attack 1 whatever their type; the caller
		// sets the speed, 15 for the player's and 3 for the boss's.
		GameObject p = EngineHost.Prefab(name);
		Add<CharacterStatus>(p, s => { s.HP = 1; s.AtkPower = 1; });
		Add<BulletAI>(p, b => {
			b.bulletType = type;
			b.Speed = speed;
			b.ChargeSpeed = 1;
			b.hitEffetct = hitEffect;
		});
		Add<Collider>(p, c => c.radius = 0.6f);
		// The particle system goes on a child named Particle, not on the bullet itself.
		Add<ParticleSystem>(Obj("Particle", p));
		return p;
	}

	static GameObject Item(string name, ItemType type, Action<ItemStatus> points)
	{
		GameObject p = EngineHost.Prefab(name);
		// The type is written to both ItemStatus and ItemAI so the two agree. points then sets the
		// one amount, for example 50 for LIFERECOVERY.
		Add<ItemStatus>(p, s => { s.type = type; points(s); });
		Add<ItemAI>(p, i => i.itemType = type);
		Add<Rigidbody>(p);
		return p;
	}

	static GameObject Effect(string name)
	{
		GameObject p = EngineHost.Prefab(name);
		Add<ParticleSystem>(p);
		return p;
	}

	public static void GameScene()
	{
		Managers();
		Add<Camera>(Obj("Main Camera", tag: "MainCamera", y: 1, z: -8));

		// Prefabs.
		GameObject hitEffect = Effect("HitEffect");
		// hitEffect is made first so both bullet prefabs can hold it.
		GameObject playerBullet = Bullet("PlayerBullet", BulletType.PLAYERBULLET, 15, hitEffect);
		GameObject bossBullet = Bullet("BossBullet", BulletType.ENEMYBULLET, 3, hitEffect);
		GameObject goblin = Ground("GoblinEnemy", "Enemy", EnemyType.NORMAL, 10, 5, 100, 1.5f);
		GameObject cyclop = Ground("CyclopEnemy", "Enemy", EnemyType.CYCLOP, 30, 10, 300, 1f);
		GameObject golem = Ground("MiniGolemEnemy", "Enemy", EnemyType.MINIGOLEM, 50, 15, 500, 0.8f);
		// The boss alone is tagged "Boss", which Program's show counts apart from "Enemy".
		GameObject boss = Ground("BossEnemy", "Boss", EnemyType.BOSS, 300, 10, 10000, 0.5f, bossBullet);
		// Only the boss's animator gets events, all on attackTrigger1: AttackStart at 0.2 s,
		// EnemyAttack2 at 0.5, EnemyAttack1 at 1.5 and AttackEnd at 2.
		boss.GetComponent<Animator>().AddEvents("attackTrigger1", (0.2f, "AttackStart"), (0.5f, "EnemyAttack2"), (1.5f, "EnemyAttack1"), (2f, "AttackEnd"));
		GameObject sky = Character("SkyEnemy", "Enemy", 10, 5, 150, 0.6f);
		Add<SkyEnemyAI>(sky, s => {
			s.Speed = 3;
			s.FlyawaySpeed = 1;
			s.RandomSpeedRange = 1;
			s.DownDistance = 5;
			s.hitbackDistance = 0.5f;
		});
		// Tagged "ItemCarryEnemy", which show counts separately. Its three item prefabs are built
		// inside the callback.
		GameObject carrier = Character("ItemCarryEnemy", "ItemCarryEnemy", 20, 5, 500, 0.8f);
		Add<ItemCarryEnemyAI>(carrier, c => {
			c.Speed = 3;
			c.FlyawaySpeed = 1;
			c.RandomSpeedRange = 1;
			c.DownDistance = 1;
			c.LifeRecoveryItem = Item("LifeRecoveryItem", ItemType.LIFERECOVERY, s => s.LifeRecoveryPoint = 50);
			c.GageUpItem = Item("GageUpItem", ItemType.POWERGAGEUP, s => s.PowerGageUpPoint = 50);
			c.AtkUpItem = Item("AtkUpItem", ItemType.ATKUP, s => s.AtkUpPoint = 30);
		});
		// Untagged and worth score 0, so show's tag counts never include it.
		GameObject rare = Character("RareEnemy", "Untagged", 30, 10, 0, 0.8f);
		Add<RareEnemyAI>(rare, r => {
			r.Speed = 4;
			r.FlyawaySpeed = 1;
			r.RandomSpeedRange = 1;
		});

		// The field: spawn points, and "OB" walls far around it that remove what flies off.
		GameObject bornpoint1 = Obj("Bornpoint1", z: 8);
		// The ground spawn points lie at z 8 and 12, ahead of the player at z -5.
		GameObject bornpoint2 = Obj("Bornpoint2", z: 12);
		GameObject skyBornpoint = Obj("SkyBornpoint", y: 10, z: 10);
		Add<DrawSphereGizmo>(skyBornpoint, d => d.SphereSize = 4);
		GameObject itemCarryBornPoint = Obj("ItemCarryBornPoint", x: 25, y: 3, z: 6);
		// Places six spheres of radius 1000, each centred 1060 out along one axis. The near
		// surface of each lies 60 units from the origin (1060 - 1000), so the free space reaches
		// about 60 along each axis.
		foreach (Vector3 side in new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, -1, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1) })
			Add<Collider>(Obj("OB", x: side.x * 1060, y: side.y * 1060, z: side.z * 1060), c => c.radius = 1000);

		// The interface.
		GameObject canvas = Obj("Canvas");
		Add<CanvasScaler>(canvas, c => c.referenceResolution = new Vector2(1280, 720));
		GameObject gameUI = Obj("GameUIPanel", canvas);
		Text lvNum = Add<Text>(Obj("LvNumText", gameUI));
		Text score = Add<Text>(Obj("ScoreText", gameUI), t => t.text = "0");
		Slider hp = Add<Slider>(Obj("HPSlider", gameUI));
		Slider bom = Add<Slider>(Obj("BomSlider", gameUI));
		GameObject shootButton = Obj("ShootButton", gameUI);
		Button shoot = Add<Button>(shootButton);
		GUIEvent shootEvents = Add<GUIEvent>(shootButton);
		Add<Button>(Obj("PauseButton", gameUI));
		GameObject bomCharge = Obj("BomChargeButton", gameUI);
		Add<Button>(bomCharge);
		// BomShootButton starts hidden while BomChargeButton is shown.
		GameObject bomShoot = Hidden("BomShootButton", gameUI);
		Add<Button>(bomShoot);
		// Local helper that makes an object with an Image and an Animator and returns the animator
		// for the GUI fields.
		Animator Anim(string name, GameObject parent) { GameObject go = Obj(name, parent); Add<Image>(go); return Add<Animator>(go); }
		Animator atkUp = Anim("AtkUpImage", gameUI), lifeRecovery = Anim("LifeRecoveryEffect", gameUI);
		Animator bomGage = Anim("BomGageEffect", gameUI), bomHand = Anim("BomHand", gameUI), bomAnim = Anim("BomEffect", gameUI);
		Animator damageFlash = Anim("DamageFlash", gameUI);
		// Every Canvas panel except GameUIPanel starts hidden. Show lists only active Canvas
		// children, so at start it lists GameUIPanel alone.
		GameObject pauseUI = Hidden("PauseUIPanel", canvas);
		GameObject gameOverUI = Hidden("GameOverUIPanel", canvas);
		Text goScore = Add<Text>(Obj("GOScoreText", gameOverUI));
		Text goBest = Add<Text>(Obj("GOBestText", gameOverUI));
		GameObject bestImage = Obj("BestImage", gameOverUI);
		Add<Image>(bestImage, m => m.sprite = new Sprite("Best"));
		GameObject tutorialUI = Hidden("TutorialUIPanel", canvas);
		Image[] images = TutorialImages(tutorialUI);
		GameObject caution = Hidden("CautionPanel", canvas);
		GameObject clear = Hidden("GameClearPanel", canvas);
		Text clearCount = Add<Text>(Obj("ClearCountNumText", clear));
		GameObject recovery = Obj("PlayerRecoveryButton", clear);
		Add<Button>(recovery);
		GameObject continueUI = Hidden("ContinuePanel", canvas);
		Text continueTime = Add<Text>(Obj("ContinueTimeText", continueUI));
		// The ContinuePanel object itself carries the animator that MyGUI gets as DeadAnim.
		Animator dead = Add<Animator>(continueUI);

		// The player.
		GameObject player = Obj("Player", tag: "Player", y: 1, z: -5);
		// The player has no ScorePoint or up values; HP 200 is what show prints.
		Add<CharacterStatus>(player, s => { s.HP = 200; s.AtkPower = 10; });
		PlayerCtr ctr = Add<PlayerCtr>(player, p => {
			p.Bullet = playerBullet;
			p.DamageFlashAnim = damageFlash;
			p.ShootButton = shoot;
		});
		// This looping source is on the player, not on the SoundManager object, so show's BGM line
		// never picks it up.
		Add<AudioSource>(player, a => { a.clip = new AudioClip("Charge", 2); a.loop = true; });
		Add<Collider>(player, c => c.radius = 1.5f);
		// Pointer events on ShootButton reach the player through these GUIEvent listeners, which
		// can only be added once ctr exists.
		shootEvents.eventPointerDown.AddListener(ctr.TouchDown);
		shootEvents.eventPointerUp.AddListener(ctr.TouchUp);

		// The game controller: GamesController first, so its Start runs before MyGUI's.
		GameObject controller = Obj("GameController", tag: "GameController");
		// The fields below are set after Add without a callback. That still happens before Awake,
		// because LoadScene holds every Awake until the builder returns.
		GamesController games = Add<GamesController>(controller);
		MyGUI gui = Add<MyGUI>(controller);
		MyTime myTime = Add<MyTime>(controller);
		games.GroundEnemy1 = goblin;
		games.GroundEnemy2 = cyclop;
		games.GroundEnemy3 = golem;
		games.SkyEnemy = sky;
		games.ItemCarryEnemy = carrier;
		games.RareEnemy = rare;
		games.BossEnemy = boss;
		games.Bornpoint1 = bornpoint1.transform;
		games.Bornpoint2 = bornpoint2.transform;
		games.SkyBornpoint = skyBornpoint.transform;
		games.ItemCarryBornPoint = itemCarryBornPoint.transform;
		games.myTime = myTime;
		games.EnemyMakeSpeed = 3;
		games.MaxRoundBossLevel = 3;
		// A separate sprite array from Title's, made anew for this scene.
		Sprite[] en = EnglishSprites();
		gui.ContinueTime = 10;
		gui.mytime = myTime;
		gui.scoreText = score;
		gui.GOscoreText = goScore;
		gui.GObestText = goBest;
		gui.ContinueTimeText = continueTime;
		gui.ClearCountNumText = clearCount;
		gui.LvNumText = lvNum;
		gui.GameUIPanel = gameUI;
		gui.PauseUIPanel = pauseUI;
		gui.GameOverUIPanel = gameOverUI;
		gui.TutorialUIPanel = tutorialUI;
		gui.CautionPanel = caution;
		gui.GameClearPanel = clear;
		gui.ContinuePanel = continueUI;
		gui.BestImage = bestImage;
		gui.BomParticle = Effect("BomParticle");
		gui.BomShootButton = bomShoot;
		gui.BomChargeButton = bomCharge;
		gui.TutorialImage1 = images[0]; gui.TutorialImage2 = images[1]; gui.TutorialImage3 = images[2]; gui.TutorialImage4 = images[3];
		gui.ENTutorial1 = en[0]; gui.ENTutorial2 = en[1]; gui.ENTutorial3 = en[2]; gui.ENTutorial4 = en[3];
		gui.PlayerRecoveryButton = recovery;
		gui.HPSlider = hp;
		gui.BomSlider = bom;
		gui.BomAnim = bomAnim;
		gui.DeadAnim = dead;
		gui.AtkUpImageAnim = atkUp;
		gui.LifelRecoveryAnim = lifeRecovery;
		gui.BomGageAnim = bomGage;
		gui.BomHandAnim = bomHand;

		// The sky: a dome with the sun's light, the moon and the rain and snow emitters.
		GameObject splash = EngineHost.Prefab("Splash");
		GameObject rain = EngineHost.Prefab("RainParticle");
		Add<ParticleEmitter>(rain);
		Add<SplashScript_Legacy>(rain, s => s.splash = splash.transform);
		GameObject snow = EngineHost.Prefab("SnowParticle");
		Add<ParticleEmitter>(snow);
		Light sun = Add<Light>(Obj("Sun"));
		GameObject moon = Obj("Moon");
		GameObject dome = Obj("SkyDome");
		// The dome mesh is just three vertices, 100 out on y, x and z.
		Add<MeshFilter>(dome, m => m.mesh = new Mesh { vertices = new[] { new Vector3(0, 100, 0), new Vector3(100, 0, 0), new Vector3(0, 0, 100) } });
		Add<Renderer>(dome, r => r.sharedMaterial = new Material("Sky"));
		Add<SkyMapScript>(dome, s => {
			s.weather = Weather.Rainy;
			s.Weather_Change_Speed = 0.5f;
			s.Time_elapsed_Auto = true;
			s.Day_Length = 1;
			s.time = 12;
			s.SunriseTime = 6;
			s.SunsetTime = 18;
			s.sunLight = sun;
			s.SunDistance = 50;
			s.Moon = moon;
			s.MoonDistance = 50;
			s.rain_particle = rain;
			s.snow_particle = snow;
		});
		// As in Title, Fade is the last object built.
		Fade();
	}
}
