using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's world is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene through the example's builders on a fresh world and empty saved prefs.</summary>
public static class Play
{
	public static void Start(string scene, bool freshPrefs = true, string culture = "en-US", bool played = false)
	{
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(culture);
		if (freshPrefs) PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName());
		if (played) PlayerPrefs.SetInt("PlayCount", 1);
		EngineHost.Reset();
		UnityEngine.Random.InitState(7);
		Scenes.Register();
		EngineHost.LoadScene(scene);
		EngineHost.Frame();
	}

	public static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static int Count(string tag)
	{
		return GameObject.FindGameObjectsWithTag(tag).Length;
	}

	public static GameObject Controller { get { return GameObject.Find("GameController"); } }
	public static GamesController Games { get { return Get<GamesController>("GameController"); } }
	public static CharacterStatus Player { get { return Get<CharacterStatus>("Player"); } }

	public static string Bgm()
	{
		AudioSource bgm = GameObject.FindWithTag("SoundManager").GetComponents<AudioSource>().First(a => a.loop);
		return bgm.isPlaying ? bgm.clip.name : null;
	}

	/// <summary>A clone of an enemy prefab given its level, as GamesController makes them.</summary>
	public static GameObject Spawn(GameObject prefab, Vector3 position, EnemyLevel level)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab, position, Quaternion.Euler(0, 180, 0));
		go.SendMessage("setEnemyLevel", level);
		return go;
	}

	public static void Hit(GameObject target, int damage)
	{
		target.SendMessage("Damage", new AttackInfo(damage, Vector3.zero));
	}

	/// <summary>Plays out the 15 s normal phase, empties the field and waits for the boss wave.</summary>
	public static void BossWave()
	{
		EngineHost.Run(15.1f);
		ClearField();
		EngineHost.Run(2.1f);
	}

	public static void ClearField()
	{
		foreach (GameObject go in new[] { "Enemy", "Boss", "ItemCarryEnemy" }.SelectMany(GameObject.FindGameObjectsWithTag))
			Object.Destroy(go);
		EngineHost.Frame();
		EngineHost.Frame();
	}
}
