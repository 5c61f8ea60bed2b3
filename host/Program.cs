using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's part: starts the game at its first scene and runs the frame loop, feeding the mouse
/// from an input script, and prints what happens: scene loads, the game's log, and on "show" (and at
/// the end) the scene with its active objects, the stand-in for looking at the screen.
/// </summary>
public static class Host
{
	/// <summary>
	/// A fresh run of the game, with its progress kept in saveFolder.
	/// </summary>
	public static void Boot(string saveFolder, Action<string> log = null, string firstScene = "Intro")
	{
		Engine.Reset(typeof(GameController).Assembly);
		Engine.SaveFolder = saveFolder;
		Engine.Log = log ?? (line => Console.WriteLine("[{0,7:F2}] {1}", Time.unscaledTime, line));
		Screen.SetResolution(640, 1136, false);
		Prefabs.Build();
		Scenes.Register();
		Engine.LoadFirstScene(firstScene);
	}

	public static void Frames(int count)
	{
		for(int i = 0; i < count; i++) Engine.Step();
	}

	public static void Wait(float seconds)
	{
		Frames((int)Math.Round(seconds / Engine.FrameTime));
	}

	/// <summary>
	/// Press and release at a screen point, in pixels from the bottom-left corner.
	/// </summary>
	public static void Click(float x, float y)
	{
		Engine.SetMouse(x, y, true);
		Engine.Step();
		Engine.SetMouse(x, y, false);
		Engine.Step();
	}

	/// <summary>
	/// Press at one point, move to the other over the given seconds, and release.
	/// </summary>
	public static void Drag(float x1, float y1, float x2, float y2, float seconds)
	{
		int n = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
		for(int i = 0; i <= n; i++)
		{
			float t = (float)i / n;
			Engine.SetMouse(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t, true);
			Engine.Step();
		}
		Engine.SetMouse(x2, y2, false);
		Engine.Step();
	}

	/// <summary>
	/// One line of an input script: wait S, click X Y, drag X1 Y1 X2 Y2 S, or show.
	/// </summary>
	public static void Run(string line)
	{
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0 || w[0].StartsWith("#")) return;
		float[] a = new float[w.Length - 1];
		for(int i = 1; i < w.Length; i++) a[i - 1] = float.Parse(w[i], CultureInfo.InvariantCulture);
		switch(w[0])
		{
			case "wait": Wait(a[0]); break;
			case "click": Click(a[0], a[1]); break;
			case "drag": Drag(a[0], a[1], a[2], a[3], a[4]); break;
			case "show": Engine.Log(Show()); break;
			default: throw new ArgumentException("unknown command: " + line);
		}
	}

	/// <summary>
	/// The scene's name and its active objects, indented under their parents, with position, angle
	/// and the sprite shown.
	/// </summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder("scene " + Engine.SceneName + "\n");
		foreach(GameObject go in Engine.Objects)
		{
			if(go.transform.parent == null) show(go.transform, 1, sb);
		}
		return sb.ToString();
	}

	static void show(Transform t, int depth, StringBuilder sb)
	{
		if(!t.gameObject.activeSelf) return;
		Vector3 p = t.position;
		SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
		string sprite = sr != null && sr.enabled && sr.sprite != null ? "  " + sr.sprite.name : "";
		sb.AppendFormat(CultureInfo.InvariantCulture, "{0}{1}  ({2:F2}, {3:F2})  {4:F0}°{5}\n",
			new string(' ', depth * 2), t.gameObject.name, p.x, p.y, t.eulerAngles.z, sprite);
		for(int i = 0; i < t.childCount; i++) show(t.GetChild(i), depth + 1, sb);
	}

	static int Main(string[] args)
	{
		if(args.Length < 1)
		{
			Console.WriteLine("usage: Host <input script> [--save <folder>]");
			return 2;
		}
		Boot(args.Length > 2 && args[1] == "--save" ? args[2] : "save");
		foreach(string line in File.ReadAllLines(args[0])) Run(line);
		Engine.Log(Show());
		Console.WriteLine(Engine.Exceptions.Count + " exceptions");
		return Engine.Exceptions.Count == 0 ? 0 : 1;
	}
}
