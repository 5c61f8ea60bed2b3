// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and the transform
// hierarchy, with only the members the game calls. Not the engine; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool _destroyed;
		[NonSerialized] internal string _name = string.Empty;

		public string name
		{
			get { return this is Component c ? c.gameObject._name : _name; }
			set { if(this is Component c) c.gameObject._name = value; else _name = value; }
		}

		/// <summary>
		/// A destroyed object compares equal to null, as in Unity.
		/// </summary>
		internal static bool isNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = isNull(a), bn = isNull(b);
			if(an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !isNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && isNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.instantiate(original); }
		public static void Destroy(Object o) { Engine.destroy(o, false); }
		public static void DestroyImmediate(Object o) { Engine.destroy(o, true); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component c ? c.gameObject : o as GameObject;
			if(!isNull(go)) go.transform.root.gameObject._dontDestroy = true;
		}

		/// <summary>
		/// Only the name here; Unity also appends the type in brackets.
		/// </summary>
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> _components = new List<Component>();
		[NonSerialized] internal bool _active = true;
		[NonSerialized] internal bool _asset;
		[NonSerialized] internal bool _dontDestroy;
		[NonSerialized] internal int _serial;

		/// <summary>
		/// Any string is accepted in this stub, while Unity throws when a tag is not defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			_name = name;
			_asset = Engine.buildingAssets;
			Transform t = new Transform();
			t._go = this;
			_components.Add(t);
			Engine.register(this);
		}

		public Transform transform { get { return (Transform)_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy
		{
			get { return _active && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity; turning an object on only wakes
		/// scripts that are not yet awake.
		/// </summary>
		public void SetActive(bool value)
		{
			if(_active == value) return;
			_active = value;
			if(value) Engine.awakeHierarchy(this);
		}

		public T GetComponent<T>()
		{
			foreach(Component c in _components)
			{
				if(!c._destroyed && c is T t) return t;
			}
			return default(T);
		}

		public Component GetComponent(string type)
		{
			foreach(Component c in _components)
			{
				if(!c._destroyed && c.GetType().Name == type) return c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			attach(c);
			c.reset();
			if(!_asset && activeInHierarchy) Engine.awake(c);
			return c;
		}

		internal void attach(Component c)
		{
			c._go = this;
			_components.Add(c);
			Engine.register(c);
		}

		/// <summary>
		/// This object and its active descendants, in hierarchy order.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			collect(this, found);
			return found.ToArray();
		}

		static void collect<T>(GameObject go, List<T> found)
		{
			if(!go._active || go._destroyed) return;
			foreach(Component c in go._components)
			{
				if(!c._destroyed && c is T t) found.Add(t);
			}
			foreach(Transform child in go.transform._children.ToArray()) collect(child.gameObject, found);
		}

		/// <summary>
		/// Inactive objects are searched too, where Unity's default returns only components on
		/// active objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for(Transform t = transform; t != null; t = t._parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if(c != null) return c;
			}
			return default(T);
		}

		/// <summary>
		/// An undefined tag gives null in this stub, while Unity throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach(GameObject go in Engine.sceneObjects())
			{
				if(go.tag == tag && go.activeInHierarchy) return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach(GameObject go in Engine.sceneObjects())
			{
				if(go.tag == tag && go.activeInHierarchy) found.Add(go);
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject _go;

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }

		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public Component GetComponent(string type) { return _go.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return _go.GetComponentInParent<T>(); }

		/// <summary>
		/// Defaults a component takes when it is added, such as a collider fitting the sprite.
		/// </summary>
		internal virtual void reset() { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so changing it sends no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool _awoken;
		[NonSerialized] internal bool _started;
	}

	/// <summary>
	/// Position, rotation and scale relative to the parent. Setting the parent keeps the world pose.
	/// </summary>
	public class Transform : Component
	{
		[NonSerialized] internal Vector3 _lp;
		[NonSerialized] internal Quaternion _lr = Quaternion.identity;
		[NonSerialized] internal Vector3 _ls = Vector3.one;
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get { return _lp; } set { _lp = value; } }
		public Quaternion localRotation { get { return _lr; } set { _lr = value.normalized; } }
		public Vector3 localScale { get { return _ls; } set { _ls = value; } }

		public Vector3 position
		{
			get { return _parent == null ? _lp : _parent.TransformPoint(_lp); }
			set { _lp = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _lr : _parent.rotation * _lr; }
			set { _lr = (_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value.normalized).normalized; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale { get { return _parent == null ? _ls : Vector3.Scale(_parent.lossyScale, _ls); } }

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if(value == null) value = null;
				if(ReferenceEquals(value, _parent)) return;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if(_parent != null) _parent._children.Remove(this);
				_parent = value;
				if(value != null) value._children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				_ls = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = _lp + _lr * Vector3.Scale(_ls, p);
			return _parent == null ? local : _parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = _parent == null ? p : _parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(_lr) * (local - _lp);
			return new Vector3(div(v.x, _ls.x), div(v.y, _ls.y), div(v.z, _ls.z));
		}

		static float div(float a, float b) { return b == 0 ? 0 : a / b; }

		/// <summary>
		/// Matches only a direct child's exact name, while Unity reads slashes as a path down the
		/// hierarchy.
		/// </summary>
		public Transform FindChild(string n)
		{
			foreach(Transform t in _children)
			{
				if(t.gameObject._name == n && !t._destroyed) return t;
			}
			return null;
		}

		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int i) { return _children[i]; }
	}
}
