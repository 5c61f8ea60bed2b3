// Stand-in for the Unity engine (UnityEngine): time, input, the application, resources, logging,
// saved preferences and audio sources. There is no audio device: an audio source only holds what is
// playing. Not the engine; see README.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static float _time;
		internal static float _unscaled;
		internal static float _delta;
		internal static float _fixedTime;
		internal static float _levelLoad;
		internal static int _frames;

		public static float timeScale = 1f;
		public static float time { get { return _time; } }
		public static float unscaledTime { get { return _unscaled; } }
		public static float deltaTime { get { return _delta; } }
		public static float fixedTime { get { return _fixedTime; } }
		/// <summary>
		/// Fixed at 0.02 with no setter in this stub. Unity starts at the same value but lets
		/// scripts change it.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeSinceLevelLoad { get { return _time - _levelLoad; } }
		public static int frameCount { get { return _frames; } }
	}

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>
	/// The mouse as the host sets it; there are no touches.
	/// </summary>
	public static class Input
	{
		internal static Vector3 _mouse;
		internal static bool _held;
		internal static bool _down;

		public static Vector3 mousePosition { get { return _mouse; } }
		/// <summary>
		/// Only button 0 is ever held or pressed in this stub. Unity also reports the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && _held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { return new Touch(); }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>
		/// Always Linux in this stub, whatever the host is. Unity reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	/// <summary>
	/// Reads Resources/&lt;path&gt;.xml or .txt beside the program as a TextAsset.
	/// </summary>
	public static class Resources
	{
		/// <summary>
		/// This stub ignores the type argument and gives back only a TextAsset from a .xml or .txt
		/// file, or null. Unity returns an asset of the asked type.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			foreach(string ext in new[] { ".xml", ".txt" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if(File.Exists(file)) return new TextAsset { text = File.ReadAllText(file), _name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	/// <summary>
	/// Fetches a file:// address at once.
	/// </summary>
	public class WWW
	{
		public string text;
		public string error;

		public WWW(string url)
		{
			try { text = File.ReadAllText(new Uri(url).LocalPath); }
			catch(Exception e) { error = e.Message; }
		}

		/// <summary>
		/// True at once in this stub, because the constructor has already read the file. In Unity
		/// it stays false until the download finishes.
		/// </summary>
		public bool isDone { get { return true; } }
		public void Dispose() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.log(Convert.ToString(message)); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	/// <summary>
	/// Keys and values kept in a file in the host's save folder.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _prefs;

		static string file { get { return Path.Combine(Engine.saveFolder, "player.prefs"); } }

		static Dictionary<string, string> prefs
		{
			get
			{
				if(_prefs != null) return _prefs;
				_prefs = new Dictionary<string, string>();
				if(File.Exists(file))
				{
					foreach(string line in File.ReadAllLines(file))
					{
						int i = line.IndexOf('=');
						if(i > 0) _prefs[line.Substring(0, i)] = line.Substring(i + 1);
					}
				}
				return _prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			return prefs.TryGetValue(key, out string v)
				&& float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f)
				? f : defaultValue;
		}

		public static void SetInt(string key, int value) { prefs[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { prefs[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }

		public static void Save()
		{
			Directory.CreateDirectory(Engine.saveFolder);
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, string> kv in prefs) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(file, lines);
		}
	}

	public class AudioClip : Object
	{
		public float length;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { _name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>
	/// Holds what it plays; a clip that does not loop stops once its length has passed at its pitch.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		[NonSerialized] bool _playing;
		[NonSerialized] float _start;

		public void Play()
		{
			_playing = clip != null;
			_start = Time.unscaledTime;
		}

		public void PlayDelayed(float delay)
		{
			Play();
			_start += delay;
		}

		public void Stop() { _playing = false; }

		public bool isPlaying
		{
			get
			{
				float t = Time.unscaledTime - _start;
				if(_playing && !loop && t >= clip.length / Math.Max(0.01f, Math.Abs(pitch))) _playing = false;
				return _playing;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.loadScene(sceneName); }
	}
}
