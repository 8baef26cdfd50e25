// Stand-in for the engine's animation, audio and rendering. Nothing is drawn or heard: these hold
// the values the scripts set and read. An Animator keeps its bools and triggers and can send timed
// animation events; an AudioSource plays its clip for the clip's length. Art is a named placeholder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		Dictionary<string, (float time, string function)[]> clips = new Dictionary<string, (float, string)[]>();
		(float time, string function)[] playing;
		float playStart;
		int next;

		/// <summary>The clip a trigger starts: its animation events, sent to this animator's object.</summary>
		public void AddEvents(string trigger, params (float time, string function)[] events) { clips[trigger] = events; }

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out bool v) && v; }
		/// <summary>
		/// A name with no events is kept as a bool that stays true until set again, and a trigger
		/// with events is dropped while another clip plays; in Unity a trigger is reset once a
		/// transition uses it.
		/// </summary>
		public void SetTrigger(string name)
		{
			if (!clips.ContainsKey(name)) { parameters[name] = true; return; }
			if (playing != null) return;
			playing = clips[name];
			playStart = Time.time;
			next = 0;
		}

		internal void Step()
		{
			while (playing != null && next < playing.Length && Time.time - playStart >= playing[next].time)
				gameObject.SendMessage(playing[next++].function, null, SendMessageOptions.DontRequireReceiver);
			if (playing != null && next >= playing.Length) playing = null;
		}

		internal override Component Copy()
		{
			Animator a = (Animator)base.Copy();
			a.parameters = new Dictionary<string, bool>(parameters);
			a.playing = null;
			return a;
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float vol = 1f;
		bool playing;
		float startedAt;

		public float volume { get { return vol; } set { vol = Math.Clamp(value, 0f, 1f); } }
		public bool isPlaying { get { return playing && clip != null && (loop || EngineHost.realtime - startedAt < clip.length); } }
		public void Play()
		{
			playing = true;
			startedAt = EngineHost.realtime;
		}
		public void Stop() { playing = false; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>
		/// The width and height are ignored, unlike Unity, where the new texture has that size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Texture mainTexture;

		public Material(string name) { this.name = name; }
		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			mainTexture = source.mainTexture;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		bool instanced;

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial);
				instanced = true;
				return sharedMaterial;
			}
		}

		internal override Component Copy()
		{
			Renderer r = (Renderer)base.Copy();
			r.instanced = false;
			return r;
		}
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1f;
	}

	public struct Particle
	{
		public Vector3 position;
		public float energy;
	}

	/// <summary>The legacy particle emitter: its emission settings and the particles it holds.</summary>
	public class ParticleEmitter : Component
	{
		public float maxEmission, minEmission;
		public float maxEnergy = 3f;
		Particle[] held = new Particle[0];

		public Particle[] particles { get { return (Particle[])held.Clone(); } set { held = value.Where(p => p.energy > 0).ToArray(); } }
		public int particleCount { get { return held.Length; } }

		internal override Component Copy()
		{
			ParticleEmitter e = (ParticleEmitter)base.Copy();
			e.held = new Particle[0];
			return e;
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		/// <summary>
		/// Draws nothing, unlike Unity's GUI.DrawTexture; Gizmos.DrawWireSphere below is likewise
		/// empty.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
