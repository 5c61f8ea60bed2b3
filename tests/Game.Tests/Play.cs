using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the game from the host, with its own save folder, driven as a player drives it;
/// the test fails if any of the game's messages threw.
/// </summary>
public class Play : IDisposable
{
	public readonly string save = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	public readonly List<string> log = new List<string>();

	/// <summary>
	/// beforeStart runs once the first scene's objects are awake, before their Start.
	/// </summary>
	public Play(string firstScene = "Intro", Action beforeStart = null)
	{
		Boot(firstScene, beforeStart);
	}

	/// <summary>
	/// Starts the game again on the same save folder, as a new run of the program.
	/// </summary>
	public void Boot(string firstScene = "Intro", Action beforeStart = null)
	{
		Host.Boot(save, log.Add, firstScene);
		beforeStart?.Invoke();
		Host.Frames(1);
	}

	public void Dispose()
	{
		List<Exception> thrown = Engine.Exceptions.ToList();
		if(Directory.Exists(save)) Directory.Delete(save, true);
		Assert.True(thrown.Count == 0, string.Join("\n", thrown));
	}

	public static GameObject Find(string name)
	{
		return Engine.Objects.FirstOrDefault(go => go.name == name);
	}

	public static List<GameObject> All(string name)
	{
		return Engine.Objects.Where(go => go.name == name).ToList();
	}

	public static GameObject Player
	{
		get { return GameObject.FindWithTag("Player"); }
	}

	public static GameObject Wheel
	{
		get { return Find("Wheel(Clone)"); }
	}

	public static GameController Controller
	{
		get { return GameObject.FindWithTag("GameController").GetComponent<GameController>(); }
	}

	public static Vector2 Screen(Vector3 world)
	{
		Vector3 v = Camera.main.WorldToViewportPoint(world);
		return new Vector2(v.x * UnityEngine.Screen.width, v.y * UnityEngine.Screen.height);
	}

	public static void Click(GameObject go)
	{
		Vector2 p = Screen(go.transform.position);
		Host.Click(p.x, p.y);
	}

	/// <summary>
	/// Drags between two world points over the given seconds, as a finger on the screen would.
	/// </summary>
	public static void Drag(Vector2 from, Vector2 to, float seconds)
	{
		Vector2 a = Screen(from), b = Screen(to);
		Host.Drag(a.x, a.y, b.x, b.y, seconds);
	}

	/// <summary>
	/// A quarter turn of the wheel anticlockwise, from its top to its left.
	/// </summary>
	public static void TurnWheelQuarter()
	{
		Vector3 c = Wheel.transform.position;
		Drag(new Vector2(c.x, c.y + 1.4f), new Vector2(c.x - 1.4f, c.y), 0.25f);
	}

	public static bool Died(float seconds)
	{
		return Until(() => Find("playerDeath(Clone)") != null, seconds);
	}

	/// <summary>
	/// The sound manager's voices now playing the named clip.
	/// </summary>
	public static List<AudioSource> Playing(string clip)
	{
		return Find("SoundManager").GetComponentsInChildren<AudioSource>()
			.Where(a => a.clip != null && a.clip.name == clip && a.isPlaying).ToList();
	}

	/// <summary>
	/// Waits up to the given seconds for the condition, a frame at a time.
	/// </summary>
	public static bool Until(Func<bool> condition, float seconds)
	{
		for(int i = 0; i < seconds / Engine.FrameTime; i++)
		{
			if(condition()) return true;
			Engine.Step();
		}
		return condition();
	}

	/// <summary>
	/// Waits for the scene to load and the transition into it to end.
	/// </summary>
	public static bool InScene(string scene, float seconds)
	{
		return Until(() => Engine.SceneName == scene && Transition.GetInstance() == null, seconds);
	}

	/// <summary>
	/// From level select, plays a level as its button does and waits until it is built.
	/// </summary>
	public void PlayLevel(int level)
	{
		for(int i = 2; i <= level; i++) SaveData.setLevelUnlocked(i);
		Controller.playLevel(level);
		Assert.True(Until(() => GameObject.FindWithTag("Player") != null, 5));
		Host.Frames(1);
	}
}

public static class Near
{
	public static void Equal(Vector3 expected, Vector3 actual, float tolerance = 0.001f)
	{
		Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + " but was " + actual);
	}
}
