using UnityEngine;

/// <summary>
/// Flattens render layers into a sprite: a camera that sees only the masked layers renders into a
/// texture, which becomes a sprite of the requested size and pixels per unit.
/// </summary>
public static class Snapshot 
{
	/// <summary>
	/// camPos centres the capture; captureRect gives its size in pixels and spriteRect the part of
	/// it the sprite keeps.
	/// </summary>
	public static Sprite GetSprite(Vector3 camPos, Rect captureRect, Rect spriteRect, Vector2 pivot, float pixelsPerUnit, int cullingMask, bool transparent)
	{
		int w = (int)captureRect.width;
		int h = (int)captureRect.height;

		GameObject camGo = new GameObject("SnapshotCamera");
		camGo.transform.position = camPos;
		Camera cam = camGo.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = h / pixelsPerUnit * 0.5f;
		cam.cullingMask = cullingMask;
		cam.backgroundColor = transparent ? Color.clear : Color.white;

		RenderTexture rt = new RenderTexture(w, h, 24);
		cam.targetTexture = rt;
		cam.Render();

		RenderTexture.active = rt;
		Texture2D tex = new Texture2D(w, h);
		tex.ReadPixels(new Rect(0, 0, w, h), 0, 0);
		tex.Apply();
		RenderTexture.active = null;

		cam.targetTexture = null;
		Object.DestroyImmediate(camGo);

		return Sprite.Create(tex, new Rect(0, 0, spriteRect.width, spriteRect.height), pivot, pixelsPerUnit);
	}

	/// <summary>
	/// The culling mask of the named layers, separated by commas.
	/// </summary>
	public static int StringToCullingMask(string layerNames)
	{
		int mask = 0;
		foreach(string n in layerNames.Split(','))
		{
			mask |= 1 << LayerMask.NameToLayer(n.Trim());
		}
		return mask;
	}
}
