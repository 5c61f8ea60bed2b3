using UnityEngine;

/// <summary>
/// Maths and random helpers shared by the game's scripts. Angles are in degrees, counted
/// anticlockwise from the positive x axis.
/// </summary>
public static class Utils 
{
	/// <summary>
	/// Alpha above which a sprite pixel counts as solid for a silhouette.
	/// </summary>
	private const float ALPHA_THRESHOLD = 0.1f;

	public static float distance(Vector3 a, Vector3 b)
	{
		return Vector3.Distance(a, b);
	}

	/// <summary>
	/// A whole number from min to max, both included, in steps of step from min.
	/// </summary>
	public static int randomDistribution(int min, int max, int step = 1)
	{
		return min + Random.Range(0, (max - min) / step + 1) * step;
	}

	/// <summary>
	/// +1 or -1, never 0.
	/// </summary>
	public static int randomPosOrNeg()
	{
		return Random.Range(0, 2) == 0 ? -1 : 1;
	}

	/// <summary>
	/// A pitch from 0.9 to 1.1, so repeated sounds do not all sound the same.
	/// </summary>
	public static float varyPitch()
	{
		return 1f + Random.Range(-10, 11) * 0.01f;
	}

	public static Vector2 vectorFromAngle(float degrees, float length)
	{
		float r = degrees * Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(r) * length, Mathf.Sin(r) * length);
	}

	public static float roundToDecimalPlace(float value, int places)
	{
		return (float)System.Math.Round(value, places);
	}

	/// <summary>
	/// Column and row of a row-major grid index.
	/// </summary>
	public static Vector2 getCoordsFromIndex(int index, int numCols)
	{
		return new Vector2(index % numCols, index / numCols);
	}

	/// <summary>
	/// True if the world point is in the main camera's view.
	/// </summary>
	public static bool isOnScreen(Vector2 pos)
	{
		Vector3 v = Camera.main.WorldToViewportPoint(pos);
		return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
	}

	/// <summary>
	/// Angle of point around centre, from -180 to 180, so a point turning anticlockwise gains angle.
	/// </summary>
	public static float degrees(Vector2 centre, Vector2 point)
	{
		return Mathf.Atan2(point.y - centre.y, point.x - centre.x) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// A random point inside the ellipse with these half widths around centre.
	/// </summary>
	public static Vector2 randomPointWithinEllipse(Vector2 centre, float xRadius, float yRadius)
	{
		float angle = Random.Range(0f, 2f * Mathf.PI);
		float r = Mathf.Sqrt(Random.value);
		return new Vector2(centre.x + Mathf.Cos(angle) * r * xRadius, centre.y + Mathf.Sin(angle) * r * yRadius);
	}

	/// <summary>
	/// A silhouette of the sprite: a texture the size of the sprite's texture in which the sprite's
	/// pixels above the alpha threshold take the colour c, at the same pixel coordinates, and the
	/// rest is transparent.
	/// </summary>
	public static Texture2D CreateTexture2DFromThreshold(Sprite s, Color c)
	{
		Texture2D source = s.texture;
		Texture2D t = new Texture2D(source.width, source.height);
		Rect r = s.textureRect;
		for(int y = (int)r.y; y < (int)(r.y + r.height); y++)
		{
			for(int x = (int)r.x; x < (int)(r.x + r.width); x++)
			{
				if(source.GetPixel(x, y).a > ALPHA_THRESHOLD)
				{
					t.SetPixel(x, y, c);
				}
			}
		}
		t.Apply();
		return t;
	}
}
