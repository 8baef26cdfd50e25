using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's world is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene through the example's builders on a fresh world and empty saved prefs.</summary>
public static class Play
{
	public static void Start(string scene, bool freshPrefs = true, string culture = "en-US")
	{
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		if (freshPrefs) PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName());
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
}
