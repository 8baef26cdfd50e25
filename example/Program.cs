using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part. Builds the scenes, starts in "Title" (or the scene named as
/// the argument), runs the frames and takes typed lines until the input ends.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		EngineHost.LoadScene(args.Length > 0 ? args[0] : "Title");
		EngineHost.Frame();
		string line;
		while ((line = Console.ReadLine()) != null) Do(line);
	}

	/// <summary>One typed line: wait S, mouse X Y, down NAME, up NAME, click NAME, show, or NAME MESSAGE [ARG].</summary>
	public static void Do(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		CultureInfo inv = CultureInfo.InvariantCulture;
		switch (w[0])
		{
			case "show": Show(); return;
			case "wait": EngineHost.Run(float.Parse(w[1], inv)); return;
			case "mouse": Input.mousePosition = new Vector3(float.Parse(w[1], inv), float.Parse(w[2], inv), 0); return;
		}
		GameObject target = GameObject.Find(w.Length > 1 && (w[0] == "down" || w[0] == "up" || w[0] == "click") ? w[1] : w[0]);
		if (target == null) { Console.WriteLine("no active object named " + (w.Length > 1 ? w[1] : w[0])); return; }
		if (w[0] == "down" || w[0] == "up") EngineHost.Pointer(target, w[0] == "down");
		else if (w[0] == "click") target.GetComponent<Toggle>().isOn = !target.GetComponent<Toggle>().isOn;
		else if (w.Length < 2) Console.WriteLine("what does " + w[0] + " get?");
		else if (w.Length == 2) target.SendMessage(w[1]);
		else if (int.TryParse(w[2], NumberStyles.Integer, inv, out int n)) target.SendMessage(w[1], n);
		else if (float.TryParse(w[2], NumberStyles.Float, inv, out float f)) target.SendMessage(w[1], f);
		else if (bool.TryParse(w[2], out bool b)) target.SendMessage(w[1], b);
		else target.SendMessage(w[1], w[2]);
	}

	/// <summary>The screen: scene, phase, the active panels with their texts, sliders and images, and the field.</summary>
	static void Show()
	{
		Debug.Log(string.Format("scene {0}, phase {1}, level {2}, round {3}", EngineHost.SceneName, AppManager.GamePhase, AppManager.GameLevel, AppManager.GameRound));
		GameObject canvas = GameObject.Find("Canvas");
		for (int i = 0; canvas != null && i < canvas.transform.childCount; i++)
		{
			GameObject child = canvas.transform.GetChild(i).gameObject;
			if (!child.activeInHierarchy) continue;
			Debug.Log("  [" + child.name + "]");
			foreach (Toggle t in child.GetComponentsInChildren<Toggle>()) Debug.Log("    " + t.gameObject.name + ": " + (t.isOn ? "on" : "off"));
			foreach (Text t in child.GetComponentsInChildren<Text>()) Debug.Log("    " + t.gameObject.name + ": \"" + t.text + "\"");
			foreach (Slider s in child.GetComponentsInChildren<Slider>()) Debug.Log("    " + s.gameObject.name + ": " + s.value + "/" + s.maxValue);
			foreach (Image m in child.GetComponentsInChildren<Image>().Where(m => m.sprite != null)) Debug.Log("    " + m.gameObject.name + ": " + m.sprite.name);
		}
		GameObject player = GameObject.Find("Player");
		if (player != null)
		{
			Debug.Log("  player HP " + player.GetComponent<CharacterStatus>().HP);
			Debug.Log(string.Format("  Enemy {0}, Boss {1}, ItemCarryEnemy {2}", GameObject.FindGameObjectsWithTag("Enemy").Length,
				GameObject.FindGameObjectsWithTag("Boss").Length, GameObject.FindGameObjectsWithTag("ItemCarryEnemy").Length));
		}
		GameObject sound = GameObject.FindWithTag("SoundManager");
		AudioSource bgm = sound?.GetComponents<AudioSource>().FirstOrDefault(a => a.loop);
		Debug.Log("  BGM " + (bgm != null && bgm.isPlaying ? bgm.clip.name : "none"));
	}
}
