/*
 * Registers one builder per scene name with the engine. Each builder first calls common, which
 * makes the camera, a SoundManager with silent placeholder clips, and the GameController object
 * with its GameObject fields filled from Prefabs.all by matching field names, so Prefabs.Build
 * must run before any scene loads. Cutscenes use video to set up a clip with a fixed length, a
 * next scene and a transition. Title, LevelSelect and Game add their own objects after common.
 */
using System;
using System.Reflection;
using GAF.Core;
using UnityEngine;

/// <summary>
/// The editor's part: one builder per scene, making the objects each scene's code looks for.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// How long each cutscene clip plays, in seconds.
	/// </summary>
	public const float INTRO_LENGTH = 11f;
	public const float STORY_OPEN_LENGTH = 86f;
	public const float STORY_END_LENGTH = 88f;

	public static void Register()
	{
		Engine.RegisterScene("Intro", () =>
		{
			common(false);
			// The intro is followed by Title, and it has no skip button.
			video("RalnozoIntro", INTRO_LENGTH, "Title", false).AddComponent<RalnozoIntroControl>();
		});
		Engine.RegisterScene("Title", () =>
		{
			common(false);
			Prefabs.make("Title", 3.2f, 5.68f, "Background").AddComponent<Title>();
			// The name BtnStart is what BasicButton maps to startGame.
			place(Prefabs.button("BtnStart", 1.6f, 0.5f), 0, -1f);
			Prefabs.make("MoreRalnozoBtn", 0.3f, 0.3f, "GUI").AddComponent<MoreRalnozoBtn>();
			GameObject removeAds = place(Prefabs.button("BtnRemoveAds", 1.6f, 0.5f), 0, -1.8f);
			PriceDisplay price = Prefabs.child(removeAds, Prefabs.make("Price", 0.12f, 0.16f, "GUI"), 0.3f, 0).AddComponent<PriceDisplay>();
			price.cover = Prefabs.sprite("priceCover", 0.8f, 0.3f);
			price.CharPF = Prefabs.all["CharPF"];
			price.DigitPF = Prefabs.all["DigitPF"];
		});
		Engine.RegisterScene("StoryOpen", () =>
		{
			common(false);
			video("StoryOpen", STORY_OPEN_LENGTH, "LevelSelect", false).AddComponent<StoryOpenControl>();
			skipButton();
		});
		Engine.RegisterScene("LevelSelect", () =>
		{
			common(true);
			LevelSelect ls = Prefabs.make("LevelSelect", 3.2f, 5.68f, "Background").AddComponent<LevelSelect>();
			ls.bgSprite = Prefabs.sprite("levelSelectBg", 3.2f, 5.68f);
			ls.LevelButtonPF = Prefabs.all["LevelButtonPF"];
			ls.VideoButtonPF = Prefabs.all["VideoButtonPF"];
		});
		Engine.RegisterScene("Game", () =>
		{
			GameObject cam = common(true);
			// Found by the tag that common has just set.
			GameObject gc = GameObject.FindWithTag("GameController");
			gc.AddComponent<ParTimes>();
			gc.AddComponent<Achievements>();
			// A child of the camera, so it moves with it. At (1.3, 2.55) it sits near the
			// top-right corner of a 3.2 by 5.68 view, whose half-extents are 1.6 and 2.84.
			Prefabs.child(cam, Prefabs.button("BtnPause", 0.3f, 0.3f), 1.3f, 2.55f);
		});
		Engine.RegisterScene("StoryEnd", () =>
		{
			common(false);
			video("StoryEnd", STORY_END_LENGTH, "Title", true).AddComponent<StoryEndControl>();
			skipButton();
		});
	}

	/// <summary>
	/// What every scene holds: the main camera, the sound manager and the object tagged
	/// "GameController" with its prefabs filled in.
	/// </summary>
	static GameObject common(bool cameraControl)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraScaleControl>();
		if(cameraControl) cam.AddComponent<CameraControl>();

		SoundManager sm = new GameObject("SoundManager").AddComponent<SoundManager>();
		Array sfx = Enum.GetValues(typeof(SoundManager.SFXTypes));
		sm.sfxClips = new AudioClip[sfx.Length];
		// Each clip is stored at the enum value's integer index, so the values must run from 0 to
		// n-1. A clip of 44100 samples at 44100 Hz lasts one second; the music clip lasts two.
		foreach(object t in sfx) sm.sfxClips[(int)t] = AudioClip.Create(t.ToString(), 44100, 1, 44100, false);
		sm.musicClips = new[] { AudioClip.Create("room_complete", 88200, 1, 44100, false) };

		GameObject go = new GameObject("GameController");
		go.tag = "GameController";
		fill(go.AddComponent<Generator>());
		GameController gc = go.AddComponent<GameController>();
		fill(gc);
		gc.awardSprites = Prefabs.frames("award", 4, 1f, 0.4f);
		return cam;
	}

	/// <summary>
	/// Fills every GameObject field with the prefab of the same name, as the inspector would.
	/// </summary>
	static void fill(MonoBehaviour mb)
	{
		foreach(FieldInfo f in mb.GetType().GetFields())
		{
			if(f.FieldType != typeof(GameObject)) continue;
			// A public GameObject field with no prefab of the same name makes the whole scene
			// build throw, naming the field.
			if(!Prefabs.all.TryGetValue(f.Name, out GameObject pf)) throw new InvalidOperationException("no prefab for " + f.Name);
			f.SetValue(mb, pf);
		}
	}

	static GameObject video(string name, float length, string nextScene, bool black)
	{
		GameObject go = Prefabs.make(name, 3.2f, 5.68f, "Background");
		go.AddComponent<GAFMovieClip>().length = length;
		GAFVideo v = go.AddComponent<GAFVideo>();
		v.nextScene = nextScene;
		v.useTransition = true;
		v.blackOutTransition = black;
		return go;
	}

	static void skipButton()
	{
		// Bottom-right of the view, shown after 2 seconds.
		GameObject skip = place(Prefabs.make("SkipButton", 0.6f, 0.3f, "GUI"), 1.1f, -2.5f);
		skip.AddComponent<BoxCollider2D>();
		skip.AddComponent<SkipButton>().displayAfter = 2f;
	}

	static GameObject place(GameObject go, float x, float y)
	{
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}
}
