// Stand-in for the Unity engine (UnityEngine): the player loop. It keeps the objects, runs their
// messages (Awake, Start, FixedUpdate, Update, OnDestroy, the contact messages and OnMouseDown),
// clones prefabs and loads scenes. The public members are the few hooks the host program needs to
// do the editor's and the player's part. Not the engine; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Objects made while this is set are prefabs: inert templates for Instantiate that survive
		/// scene loads.
		/// </summary>
		public static bool BuildingPrefabs;
		/// <summary>
		/// Folder of the saved preferences.
		/// </summary>
		public static string SaveFolder = "save";
		/// <summary>
		/// Seconds per frame, before Time.timeScale.
		/// </summary>
		public static float FrameTime = 1f / 60f;
		/// <summary>
		/// Where Debug.Log and the engine's own notes go.
		/// </summary>
		public static Action<string> Log = Console.WriteLine;
		/// <summary>
		/// Exceptions thrown by the game's messages; each is logged and play goes on, as in Unity.
		/// </summary>
		public static List<Exception> Exceptions = new List<Exception>();

		static List<GameObject> _objects = new List<GameObject>();
		static List<Component> _components = new List<Component>();
		static List<GameObject> _prefabs = new List<GameObject>();
		static List<Object> _destroyQueue = new List<Object>();
		static List<MonoBehaviour> _awakeQueue = new List<MonoBehaviour>();
		static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		static string _pendingScene;
		static string _scene = string.Empty;
		static bool _loading;
		static bool _wasHeld;
		static int _serial;

		public static string SceneName { get { return _scene; } }

		/// <summary>
		/// The active objects of the scene, in the order they were made.
		/// </summary>
		public static List<GameObject> Objects
		{
			get { return _objects.FindAll(go => !go._destroyed && go.activeInHierarchy); }
		}

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

		/// <summary>
		/// Starts a fresh run: every object is gone and every static field of the engine and of the
		/// given assemblies is back to its first value, as when the player starts.
		/// </summary>
		public static void Reset(params Assembly[] assemblies)
		{
			foreach(GameObject go in _objects) markDestroyed(go);
			foreach(GameObject go in _prefabs) markDestroyed(go);
			List<Assembly> all = new List<Assembly>(assemblies);
			all.Add(typeof(Engine).Assembly);
			Statics.restore(all);
			Random.InitState(1);
		}

		public static void LoadFirstScene(string name)
		{
			loadScene(name);
			endOfFrame();
		}

		/// <summary>
		/// The mouse for the next frames, in screen pixels.
		/// </summary>
		public static void SetMouse(float x, float y, bool held)
		{
			Input._mouse = new Vector3(x, y, 0);
			Input._held = held;
		}

		/// <summary>
		/// One frame: Start for new scripts, the fixed steps with physics, OnMouseDown, Update, then
		/// the objects destroyed this frame and any scene load.
		/// </summary>
		public static void Step()
		{
			Time._frames++;
			Time._unscaled += FrameTime;
			float delta = FrameTime * Time.timeScale;
			Time._time += delta;
			Input._down = Input._held && !_wasHeld;
			_wasHeld = Input._held;

			startPending();
			Time._delta = Time.fixedDeltaTime;
			while(Time._fixedTime + Time.fixedDeltaTime <= Time._time + 1e-5f)
			{
				Time._fixedTime += Time.fixedDeltaTime;
				callAll("FixedUpdate");
				Physics2D.step(Time.fixedDeltaTime);
			}
			Time._delta = delta;
			if(Input._down) mouseDown();
			callAll("Update");
			endOfFrame();
		}

		// ---- for the engine's own classes ----

		internal static bool buildingAssets { get { return BuildingPrefabs; } }
		internal static string saveFolder { get { return SaveFolder; } }
		internal static void log(string s) { Log?.Invoke(s); }
		internal static List<GameObject> sceneObjects() { return _objects; }
		internal static List<Component> sceneComponents() { return _components; }

		internal static void register(GameObject go)
		{
			go._serial = ++_serial;
			if(go._asset) _prefabs.Add(go); else _objects.Add(go);
		}

		internal static void register(Component c)
		{
			if(!c.gameObject._asset) _components.Add(c);
		}

		internal static void loadScene(string name)
		{
			if(!_scenes.ContainsKey(name))
			{
				Exceptions.Add(new ArgumentException("Scene '" + name + "' couldn't be loaded"));
				log("ERROR Scene '" + name + "' couldn't be loaded");
				return;
			}
			_pendingScene = name;
		}

		internal static void awake(Component c)
		{
			if(!(c is MonoBehaviour mb) || mb._awoken) return;
			if(_loading)
			{
				_awakeQueue.Add(mb);
				return;
			}
			mb._awoken = true;
			invoke(mb, "Awake", null);
		}

		internal static void awakeHierarchy(GameObject go)
		{
			if(go._asset || !go.activeInHierarchy) return;
			foreach(Component c in go._components.ToArray()) awake(c);
			foreach(Transform t in go.transform._children.ToArray()) awakeHierarchy(t.gameObject);
		}

		internal static void message(GameObject go, string method, object arg)
		{
			foreach(Component c in go._components.ToArray())
			{
				if(c is MonoBehaviour mb && !mb._destroyed) invoke(mb, method, arg);
			}
		}

		internal static Object instantiate(Object original)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool assets = BuildingPrefabs;
			BuildingPrefabs = false;
			GameObject clone = cloneObject(source, null, map);
			BuildingPrefabs = assets;
			clone._name = source._name + "(Clone)";
			clone.transform._lp = source.transform.position;
			clone.transform._lr = source.transform.rotation;
			foreach(KeyValuePair<Object, Object> kv in map)
			{
				if(kv.Key is Component && !(kv.Key is Transform)) copyFields(kv.Key, kv.Value, map);
			}
			awakeHierarchy(clone);
			return map[original];
		}

		internal static void destroy(Object o, bool now)
		{
			if(Object.isNull(o)) return;
			if(!(o is GameObject) && !(o is Component))
			{
				o._destroyed = true;
			}
			else if(now)
			{
				destroyNow(o);
			}
			else if(!_destroyQueue.Contains(o))
			{
				_destroyQueue.Add(o);
			}
		}

		// ---- the loop ----

		static void startPending()
		{
			for(int pass = 0; pass < 10; pass++)
			{
				List<MonoBehaviour> due = new List<MonoBehaviour>();
				foreach(Component c in _components)
				{
					if(c is MonoBehaviour mb && mb._awoken && !mb._started && runs(mb)) due.Add(mb);
				}
				if(due.Count == 0) return;
				foreach(MonoBehaviour mb in due)
				{
					if(mb._started || !runs(mb)) continue;
					mb._started = true;
					invoke(mb, "Start", null);
				}
			}
		}

		static bool runs(MonoBehaviour mb) { return !mb._destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void callAll(string method)
		{
			foreach(Component c in _components.ToArray())
			{
				if(c is MonoBehaviour mb && mb._started && runs(mb)) invoke(mb, method, null);
			}
		}

		/// <summary>
		/// OnMouseDown goes to the collider under the pointer that was made last.
		/// </summary>
		static void mouseDown()
		{
			Camera cam = Camera.main;
			if(cam == null) return;
			Vector2 p = cam.ScreenToWorldPoint(Input.mousePosition);
			for(int i = _components.Count - 1; i >= 0; i--)
			{
				if(_components[i] is Collider2D col && col.enabled && !col._destroyed && col.gameObject.activeInHierarchy
					&& Physics2D.contains(col.shape, p))
				{
					message(col.gameObject, "OnMouseDown", null);
					return;
				}
			}
		}

		static void endOfFrame()
		{
			while(_destroyQueue.Count > 0)
			{
				Object[] due = _destroyQueue.ToArray();
				_destroyQueue.Clear();
				foreach(Object o in due) destroyNow(o);
			}
			_objects.RemoveAll(go => go._destroyed);
			_components.RemoveAll(c => c._destroyed);
			if(_pendingScene == null) return;

			string name = _pendingScene;
			_pendingScene = null;
			foreach(GameObject go in _objects.ToArray())
			{
				if(go.transform._parent == null && !go._dontDestroy) destroyNow(go);
			}
			_objects.RemoveAll(go => go._destroyed);
			_components.RemoveAll(c => c._destroyed);
			_scene = name;
			Time._levelLoad = Time._time;
			log("-- scene " + name);
			_loading = true;
			try { _scenes[name](); }
			finally { _loading = false; }
			MonoBehaviour[] queued = _awakeQueue.ToArray();
			_awakeQueue.Clear();
			foreach(MonoBehaviour mb in queued)
			{
				if(!mb._destroyed && mb.gameObject.activeInHierarchy) awake(mb);
			}
		}

		static void destroyNow(Object o)
		{
			if(o._destroyed) return;
			if(o is GameObject go)
			{
				foreach(Transform child in go.transform._children.ToArray()) destroyNow(child.gameObject);
				foreach(Component c in go._components.ToArray())
				{
					if(c is MonoBehaviour mb && mb._awoken) invoke(mb, "OnDestroy", null);
				}
				markDestroyed(go);
				Transform parent = go.transform._parent;
				if(parent != null) parent._children.Remove(go.transform);
			}
			else if(o is Component c && !(c is Transform))
			{
				if(c is MonoBehaviour mb && mb._awoken) invoke(mb, "OnDestroy", null);
				c._destroyed = true;
				c.gameObject._components.Remove(c);
			}
		}

		static void markDestroyed(GameObject go)
		{
			go._destroyed = true;
			foreach(Component c in go._components) c._destroyed = true;
			foreach(Transform child in go.transform._children) markDestroyed(child.gameObject);
		}

		/// <summary>
		/// Calls the most derived declaration of a message, public or not, passing arg when the
		/// method takes one.
		/// </summary>
		static void invoke(MonoBehaviour mb, string name, object arg)
		{
			Type type = mb.GetType();
			if(!_methods.TryGetValue((type, name), out MethodInfo m))
			{
				for(Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				}
				_methods[(type, name)] = m;
			}
			if(m == null) return;
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch(TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				log("EXCEPTION in " + type.Name + "." + name + ": " + e.InnerException);
			}
		}

		// ---- cloning ----

		static GameObject cloneObject(GameObject source, GameObject parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source._name);
			go.tag = source.tag;
			go.layer = source.layer;
			go._active = source._active;
			map[source] = go;
			map[source.transform] = go.transform;
			Transform t = go.transform, s = source.transform;
			t._lp = s._lp;
			t._lr = s._lr;
			t._ls = s._ls;
			if(parent != null)
			{
				t._parent = parent.transform;
				parent.transform._children.Add(t);
			}
			foreach(Component c in source._components)
			{
				if(c is Transform || c._destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.attach(copy);
				map[c] = copy;
			}
			foreach(Transform child in s._children.ToArray()) cloneObject(child.gameObject, go, map);
			return go;
		}

		/// <summary>
		/// Copies what Unity serialises: every field of the engine's own components, and the public
		/// fields of the game's scripts. References into the cloned hierarchy point at the clones.
		/// </summary>
		static void copyFields(Object source, Object target, Dictionary<Object, Object> map)
		{
			for(Type t = source.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach(FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if(f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || (!engine && !f.IsPublic)) continue;
					if(serialisable(f.FieldType)) f.SetValue(target, remap(f.GetValue(source), map));
				}
			}
		}

		static bool serialisable(Type t)
		{
			if(t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if(t.IsArray) return serialisable(t.GetElementType());
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && serialisable(t.GetGenericArguments()[0]);
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			if(value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if(value is Array a)
			{
				Array copy = (Array)a.Clone();
				for(int i = 0; i < copy.Length; i++) copy.SetValue(remap(copy.GetValue(i), map), i);
				return copy;
			}
			if(value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach(object item in list) copy.Add(remap(item, map));
				return copy;
			}
			return value;
		}
	}

	/// <summary>
	/// The first values of every static field, so that a new run starts as a fresh player would.
	/// </summary>
	static class Statics
	{
		static List<(FieldInfo, object)> _first;

		public static void restore(List<Assembly> assemblies)
		{
			if(_first == null)
			{
				_first = new List<(FieldInfo, object)>();
				foreach(Assembly asm in assemblies)
				{
					foreach(Type t in asm.GetTypes())
					{
						if(t == typeof(Statics) || t.ContainsGenericParameters) continue;
						foreach(FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						{
							if(!f.IsLiteral && !f.IsInitOnly) _first.Add((f, copy(f.GetValue(null))));
						}
					}
				}
			}
			foreach((FieldInfo f, object v) in _first) f.SetValue(null, copy(v));
		}

		static object copy(object v)
		{
			if(v is Array a) return a.Clone();
			if(v is ICollection && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
			return v;
		}
	}
}
