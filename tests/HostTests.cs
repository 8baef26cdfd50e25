/*
 * Tests the title screen, the sound manager, the timer, the sky and small components. Each test
 * starts a scene through Play, or a custom scene built by PartsTests.Scene, then drives components
 * by SendMessage or direct calls and steps the engine. Sound checks count the AudioSources on the
 * SoundManager object that are playing a clip of a given name, and the BGM source is the one that
 * loops. Sky tests reach the rain and snow objects as the SkyDome's first and second children.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleAndSoundTests
{
	static SoundManager Sound { get { return SoundManager.Instance; } }

	/// <summary>
	/// Counts the sources now playing the named clip, so a sound that was doubled or blocked shows
	/// up in the count.
	/// </summary>
	static int Playing(string clip)
	{
		return Sound.gameObject.GetComponents<AudioSource>().Count(a => a.isPlaying && a.clip != null && a.clip.name == clip);
	}

	[Fact]
	public void SoundSwitchOffIsSavedSilencesTheGameAndShowsOffOnTheNextRun()
	{
		Play.Start("Title");
		GameObject title = GameObject.Find("TitleGUI");
		title.SendMessage("ButtonMoveSE");
		Assert.Equal(1, Playing("SE_BUTTONMOVE"));
		Toggle toggle = Play.Get<Toggle>("SoundToggle");
		// Turning the toggle off sets isSoundOff and also stops the effect that is already
		// playing.
		toggle.isOn = false;
		Assert.True(AppManager.Instance.isSoundOff);
		Assert.Equal(0, Playing("SE_BUTTONMOVE"));
		EngineHost.Frame();
		// A frame later a new effect still stays silent.
		title.SendMessage("ButtonReturnSE");
		Assert.Equal(0, Playing("SE_BUTTONRETURN"));

		// The setting is kept in the saved prefs, so the next run shows the toggle off and neither
		// effects nor BGM play.
		Play.Start("Title", freshPrefs: false);
		Assert.False(Play.Get<Toggle>("SoundToggle").isOn);
		GameObject.Find("TitleGUI").SendMessage("ButtonReturnSE");
		Sound.PlayBGM(0);
		Assert.Equal(0, Playing("SE_BUTTONRETURN"));
		Assert.Null(Play.Bgm());
		// Turning the toggle back on lets effects play again.
		Play.Get<Toggle>("SoundToggle").isOn = true;
		GameObject.Find("TitleGUI").SendMessage("ButtonReturnSE");
		Assert.Equal(1, Playing("SE_BUTTONRETURN"));
	}

	[Fact]
	public void TutorialPanelOpensAndClosesWithEnglishSpritesUnlessTheSystemIsJapanese()
	{
		Play.Start("Title");
		GameObject.Find("TitleGUI").SendMessage("OnClickTutorialPanelVisible");
		Assert.NotNull(GameObject.Find("TutorialPanel"));
		// Under the default en-US culture the panel uses the EN sprites.
		Assert.Equal("ENTutorial3", Play.Get<Image>("TutorialImage3").sprite.name);
		GameObject.Find("TitleGUI").SendMessage("OnClickTutorialPanelIInvisible");
		Assert.Null(GameObject.Find("TutorialPanel"));

		// A ja-JP culture switches to the JP sprites, both on the title screen and in the game
		// scene's tutorial.
		Play.Start("Title", culture: "ja-JP");
		GameObject.Find("TitleGUI").SendMessage("OnClickTutorialPanelVisible");
		Assert.Equal("JPTutorial3", Play.Get<Image>("TutorialImage3").sprite.name);
		Play.Start("GameScene", culture: "ja-JP");
		Assert.Equal("JPTutorial1", Play.Get<Image>("TutorialImage1").sprite.name);
	}

	[Fact]
	public void FadeFadesInAndLoadSceneFadesOutBeforeLoading()
	{
		Play.Start("Title");
		// The scene opens covered and fades in: the alpha drops within 0.1 s and is under 0.1
		// after 1.1 s.
		float first = GUI.color.a;
		EngineHost.Run(0.1f);
		Assert.True(GUI.color.a < first);
		EngineHost.Run(1);
		float faded = GUI.color.a;
		Assert.True(faded < 0.1f);
		// LoadScene fades out first: after 0.2 s the alpha has risen while Title is still loaded,
		// and the scene has switched by 0.7 s.
		GameObject.Find("Fade").SendMessage("LoadScene", "GameScene");
		EngineHost.Run(0.2f);
		Assert.Equal("Title", EngineHost.SceneName);
		Assert.True(GUI.color.a > faded);
		EngineHost.Run(0.5f);
		Assert.Equal("GameScene", EngineHost.SceneName);
	}

	[Fact]
	public void BgmIsNotRestartedBySameClipSeOncePerClipAFrameVoicesAndSoundOff()
	{
		Play.Start("Title");
		AudioSource bgm = Sound.gameObject.GetComponents<AudioSource>().First(a => a.loop);
		// Replaying the current clip keeps the volume, so 0.2 is still there after the second
		// PlayBGM(0).
		Sound.PlayBGM(0);
		Sound.ChangeBGMVolume(0.2f);
		Sound.PlayBGM(0);
		Assert.Equal(0.2f, bgm.volume);
		// ChangeBGMVolumePlus adds to the volume and returns the new value, 0.2 + 0.3 = 0.5.
		Assert.Equal(0.5f, Sound.ChangeBGMVolumePlus(0.3f), 3);
		// Switching to clip 1 starts BGM_Boss, and the volume then reads 0.6.
		Sound.PlayBGM(1);
		Assert.Equal("BGM_Boss", Play.Bgm());
		Assert.Equal(0.6f, bgm.volume);

		// Two requests for the same effect in one frame play it once.
		Sound.PlaySE(4);
		Sound.PlaySE(4);
		Assert.Equal(1, Playing("SE_ENEMYHIT"));
		// One more request in each of 20 frames makes 21 in all, yet 16 sources are playing the
		// clip at the end.
		for (int i = 0; i < 20; i++)
		{
			EngineHost.Frame();
			Sound.PlaySE(4);
		}
		Assert.Equal(16, Playing("SE_ENEMYHIT"));
		// Voices have no once-a-frame limit: two in the same frame both play.
		Sound.PlayVoice(0);
		Sound.PlayVoice(0);
		Assert.Equal(2, Playing("Voice"));

		// With sound off no source is playing at all, and BGM, effects and voices started
		// afterwards stay silent.
		Sound.ChangeSoundOnOff(false);
		Sound.PlayBGM(0);
		Sound.PlaySE(5);
		Sound.PlayVoice(0);
		Assert.DoesNotContain(Sound.gameObject.GetComponents<AudioSource>(), a => a.isPlaying);
	}
}

public class TimerAndSkyTests
{
	[Fact]
	public void TimeEventFiresAfterItsScaledWaitAndClearDropsPendingOnes()
	{
		Play.Start("GameScene");
		MyTime time = Play.Get<MyTime>("GameController");
		int fired = 0;
		// The event waits 1 s of scaled time: it has not fired at 0.9 s or during a second at
		// timeScale 0, it has fired by 1.1 s of scaled time, and it fires only once.
		time.TimeEvent(1, () => fired++);
		EngineHost.Run(0.9f);
		Assert.Equal(0, fired);
		Time.timeScale = 0;
		EngineHost.Run(1);
		Assert.Equal(0, fired);
		Time.timeScale = 1;
		EngineHost.Run(0.2f);
		Assert.Equal(1, fired);
		EngineHost.Run(2);
		Assert.Equal(1, fired);

		// TimeEventsClear drops an event that is still pending, so it never fires.
		time.TimeEvent(0.5f, () => fired++);
		time.TimeEventsClear();
		EngineHost.Run(1);
		Assert.Equal(1, fired);
	}

	/// <summary>
	/// Looked up on each use, so these follow the SkyDome of whatever scene is current.
	/// </summary>
	static SkyMapScript Sky { get { return Play.Get<SkyMapScript>("SkyDome"); } }
	static GameObject Rain { get { return Sky.transform.GetChild(0).gameObject; } }
	static GameObject Snow { get { return Sky.transform.GetChild(1).gameObject; } }

	[Fact]
	public void TimeOfDayMovesTheSunAndMoonAndColoursTheSky()
	{
		Play.Start("GameScene");
		// With auto time off the clock stays where the test sets it; sunny weather with no clouds
		// gives the clear-sky values.
		Sky.Time_elapsed_Auto = false;
		Sky.weather = Weather.Sunny;
		Sky.Cloudy_num = 0;
		// At 12 the sun is lit at full intensity at height 50, and the moon's y also reads 50.
		Sky.time = 12;
		EngineHost.Frame();
		Light sun = Play.Get<Light>("Sun");
		Assert.True(sun.enabled);
		Assert.Equal(1, sun.intensity, 3);
		Assert.Equal(50, sun.transform.position.y, 2);
		Assert.Equal(50, GameObject.Find("Moon").transform.position.y, 2);
		Material sky = Sky.GetComponent<Renderer>().material;
		Assert.Equal(0.968627450f, sky.GetColor("_Color").b, 4);

		// At 0 the sun is off and below the ground at -50, and the sky colour's blue is 0.
		Sky.time = 0;
		EngineHost.Frame();
		Assert.False(sun.enabled);
		Assert.Equal(-50, sun.transform.position.y, 2);
		Assert.Equal(0, sky.GetColor("_Color").b, 4);

		// Cloudy weather at noon dims the sun to 0.6, darkens the sky's blue and sets cloud_tiling
		// from Cloudy_num.
		Sky.time = 12;
		Sky.Cloudy_num = 1;
		Sky.weather = Weather.Cloudy;
		EngineHost.Frame();
		Assert.Equal(0.6f, sun.intensity, 3);
		Assert.Equal(0.078431375f, sky.GetColor("_Color").b, 4);
		Assert.Equal(1, sky.GetFloat("cloud_tiling"));

		// Auto time moves the clock from 12 to 13 in 2.5 s.
		Sky.Time_elapsed_Auto = true;
		EngineHost.Run(2.5f);
		Assert.Equal(13, Sky.time, 1);
	}

	[Fact]
	public void RainAndSnowComeWithTheirWeatherAndFadeOutWhenItClears()
	{
		Play.Start("GameScene");
		// The scene opens with rain: after 5 s the rain emitter is on at about 30 and snow is off.
		EngineHost.Run(5);
		Assert.True(Rain.activeSelf);
		Assert.InRange(Rain.GetComponent<ParticleEmitter>().maxEmission, 29, 31);
		Assert.False(Snow.activeSelf);
		// Rain longer than its 33 s to the cap of 200 fades out from 200.
		EngineHost.Run(35);
		// After 40 s of rain in all, clearing the weather starts the fade from the cap of 200.
		Sky.weather = Weather.Sunny;
		EngineHost.Frame();
		Assert.InRange(Rain.GetComponent<ParticleEmitter>().maxEmission, 199, 200.1f);

		// Snow switches the rain off at once.
		Sky.weather = Weather.Snowly;
		EngineHost.Frame();
		Assert.False(Rain.activeSelf);
		Assert.True(Snow.activeSelf);

		// When snow clears it fades through negative emission while still active; by 10 s it is
		// off and its emission is back at 0.
		Sky.weather = Weather.Sunny;
		EngineHost.Run(5);
		Assert.True(Snow.activeSelf);
		Assert.True(Snow.GetComponent<ParticleEmitter>().maxEmission < 0);
		EngineHost.Run(5);
		Assert.False(Snow.activeSelf);
		Assert.Equal(0, Snow.GetComponent<ParticleEmitter>().maxEmission);
	}

	[Fact]
	public void SplashIsMadeWhereAMarkedRainParticleIs()
	{
		Play.Start("GameScene");
		EngineHost.Frame();
		ParticleEmitter rain = Rain.GetComponent<ParticleEmitter>();
		// A particle whose energy is above maxEnergy is the marked one; the other particle is left
		// alone.
		rain.particles = new[] {
			new Particle { position = new Vector3(1, 0, 2), energy = 1 },
			new Particle { position = new Vector3(3, 0, 4), energy = rain.maxEnergy + 1 } };
		// One frame later a splash sits at the marked particle's position under the rain object,
		// that particle is gone with 1 left, and the splash is destroyed within 0.6 s.
		EngineHost.Frame();
		GameObject splash = GameObject.Find("Splash(Clone)");
		Assert.Equal(new Vector3(3, 0, 4), splash.transform.position);
		Assert.Same(Rain.transform, splash.transform.parent);
		Assert.Equal(1, rain.particleCount);
		EngineHost.Run(0.6f);
		Assert.True(splash == null);
	}
}

public class PartsTests
{
	/// <summary>
	/// Carries the object built inside the scene callback out to the test body.
	/// </summary>
	static GameObject Made;

	/// <summary>
	/// Starts the title first, then loads a scene named Parts whose content comes from the
	/// callback.
	/// </summary>
	static void Scene(System.Action build)
	{
		Play.Start("Title");
		EngineHost.AddScene("Parts", build);
		EngineHost.LoadScene("Parts");
	}

	[Fact]
	public void GUIEventForwardsDownAndUpForTheFirstTouchAndTheLeftButtonOnlyAndTheRestForAnyPointer()
	{
		Scene(() => Made = new GameObject("Button"));
		GUIEvent e = Made.AddComponent<GUIEvent>();
		string got = "";
		e.eventPointerDown.AddListener(() => got += "D");
		e.eventPointerUp.AddListener(() => got += "U");
		e.eventBeginDrag.AddListener(() => got += "b");
		e.eventDrag.AddListener(() => got += "d");
		e.eventEndDrag.AddListener(() => got += "e");
		e.eventPointerEnter.AddListener(() => got += "n");
		e.eventPointerExit.AddListener(() => got += "x");
		// Pointer id 1 is a second touch.
		UnityEngine.EventSystems.PointerEventData second = new UnityEngine.EventSystems.PointerEventData(null) { pointerId = 1 };
		e.OnPointerDown(second);
		e.OnPointerUp(second);
		e.OnPointerEnter(second);
		e.OnBeginDrag(second);
		e.OnDrag(second);
		e.OnEndDrag(second);
		e.OnPointerExit(second);
		// EngineHost.Pointer sends one press and one release on Made.
		EngineHost.Pointer(Made, true);
		EngineHost.Pointer(Made, false);
		// The left mouse button comes as pointer -1.
		UnityEngine.EventSystems.PointerEventData mouse = new UnityEngine.EventSystems.PointerEventData(null) { pointerId = -1 };
		e.OnPointerDown(mouse);
		e.OnPointerUp(mouse);
		// The second touch passes on enter, the drags and exit (n, b, d, e, x) but no down or up;
		// the host's pointer and the mouse each give one D and one U.
		Assert.Equal("nbdexDUDU", got);
	}

	[Fact]
	public void EnemyWalksToTheGoalAndIsRemovedThere()
	{
		Scene(() => {
			new GameObject("Goal").transform.position = new Vector3(0, 0, 10);
			Made = new GameObject("Walker");
			Made.AddComponent<NavMeshAgent>().speed = 2;
			EnemyAI ai = Made.AddComponent<EnemyAI>();
			// RandomSpeedRange 0 keeps the agent at exactly speed 2, so 2 s carry it 4 units
			// toward the goal at z 10.
			ai.RemoveDistance = 1;
			ai.RandomSpeedRange = 0;
		});
		EngineHost.Run(2);
		Assert.Equal(4, Made.transform.position.z, 1);
		// It comes within RemoveDistance 1 of the goal at z 9, 4.5 s after the start, and is
		// destroyed before 5 s.
		EngineHost.Run(3);
		Assert.True(Made == null);
	}

	[Fact]
	public void SetMatrialColorTintsAndSetTextureTexturesTheirOwnMaterial()
	{
		Material shared = new Material("Goblin");
		Texture2D[] textures = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		Scene(() => {
			Made = new GameObject("Goblin");
			Made.AddComponent<SkinnedMeshRenderer>().sharedMaterial = shared;
			Made.AddComponent<SetTexture>().textures = textures;
			Made.AddComponent<SetMatrialColor>();
		});
		// SetGoblinTexture picks from textures by index and sets it on the renderer's own
		// material.
		Made.SendMessage("SetGoblinTexture", 1);
		Material own = Made.GetComponent<SkinnedMeshRenderer>().material;
		Assert.Same(textures[1], own.mainTexture);
		// Index 5 is past the three textures and leaves the texture as it was.
		Made.SendMessage("SetGoblinTexture", 5);
		Assert.Same(textures[1], own.mainTexture);
		// SetMatrialColor and SetTexture both tint that same own material, and the shared one
		// stays white.
		Made.GetComponent<SetMatrialColor>().SetMaterialColor(Color.red);
		Assert.Equal(Color.red, own.color);
		Made.GetComponent<SetTexture>().SetMaterialColor(Color.blue);
		Assert.Equal(Color.blue, own.color);
		Assert.Equal(Color.white, shared.color);
	}
}
