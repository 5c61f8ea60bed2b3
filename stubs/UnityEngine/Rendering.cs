// Stand-in for the Unity engine (UnityEngine): sprites, textures, renderers, the camera and the
// screen. Nothing is drawn: renderers only hold their values. Not the engine; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A texture with a real pixel buffer, made on first use and transparent until written.
	/// </summary>
	public class Texture2D : Object
	{
		[NonSerialized] Color[] _pixels;
		public int width;
		public int height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		Color[] pixels { get { return _pixels ?? (_pixels = new Color[Math.Max(0, width * height)]); } }

		public Color GetPixel(int x, int y)
		{
			if(x < 0 || y < 0 || x >= width || y >= height) return Color.clear;
			return _pixels == null ? Color.clear : _pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color c)
		{
			if(x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c;
		}

		public void Apply() { }

		/// <summary>
		/// Copies from the active render texture, which holds only the colour it was cleared to.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Color c = RenderTexture.active == null ? Color.clear : RenderTexture.active._clear;
			if(c.a == 0) return;
			for(int y = 0; y < (int)source.height; y++)
			{
				for(int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, c);
			}
		}
	}

	public class RenderTexture : Object
	{
		[NonSerialized] internal Color _clear;
		public int width;
		public int height;

		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		[NonSerialized] Texture2D _texture;
		[NonSerialized] Rect _rect;
		[NonSerialized] Vector2 _pivot;
		[NonSerialized] float _ppu;

		/// <summary>
		/// pivot is normalised, 0..1 across the rect.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite s = new Sprite();
			s._texture = texture;
			s._rect = rect;
			s._pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s._ppu = pixelsPerUnit;
			return s;
		}

		public Texture2D texture { get { return _texture; } }
		public Rect rect { get { return _rect; } }
		public Rect textureRect { get { return _rect; } }
		/// <summary>
		/// In pixels from the rect's bottom-left corner.
		/// </summary>
		public Vector2 pivot { get { return _pivot; } }
		public float pixelsPerUnit { get { return _ppu; } }

		/// <summary>
		/// Local bounds in world units, placed around the pivot.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(_rect.width / _ppu, _rect.height / _ppu, 0.2f);
				Vector3 centre = new Vector3((_rect.width * 0.5f - _pivot.x) / _ppu, (_rect.height * 0.5f - _pivot.y) / _ppu, 0);
				return new Bounds(centre, size);
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		internal virtual Bounds localBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

		/// <summary>
		/// The world-space box around the local bounds under the transform.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Bounds b = localBounds;
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, 0);
				Vector3 max = new Vector3(float.MinValue, float.MinValue, 0);
				for(int i = 0; i < 4; i++)
				{
					Vector3 corner = new Vector3(b.center.x + b.extents.x * (i % 2 == 0 ? -1 : 1),
						b.center.y + b.extents.y * (i < 2 ? -1 : 1), 0);
					Vector3 p = transform.TransformPoint(corner);
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), 0);
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), 0);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		internal override Bounds localBounds
		{
			get { return sprite == null ? base.localBounds : sprite.bounds; }
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public int cullingMask = -1;
		public Color backgroundColor = Color.clear;
		public RenderTexture targetTexture;

		/// <summary>
		/// Clears the target texture to the background colour. Nothing is drawn: there is no renderer.
		/// </summary>
		public void Render()
		{
			if(targetTexture != null) targetTexture._clear = backgroundColor;
		}

		/// <summary>
		/// The enabled camera on the object tagged "MainCamera".
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach(GameObject go in Engine.sceneObjects())
				{
					if(go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if(c != null && c.enabled) return c;
					}
				}
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect,
				p.y + (v.y - 0.5f) * 2f * orthographicSize, v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f,
				(w.y - p.y) / (2f * orthographicSize) + 0.5f, w.z - p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}
	}

	public static class Screen
	{
		static int _width = 640;
		static int _height = 1136;

		public static int width { get { return _width; } }
		public static int height { get { return _height; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			_width = width;
			_height = height;
		}
	}

	/// <summary>
	/// The project's render layers by name.
	/// </summary>
	public static class LayerMask
	{
		static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Foreground", "ElementsBackground", "ForegroundStatic", "ShadowDynamic", "ShadowStatic" };

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(_names, layerName);
		}
	}
}
