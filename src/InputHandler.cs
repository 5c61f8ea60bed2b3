using UnityEngine;

/// <summary>
/// The touch as the game reads it, from the mouse that Unity also drives with the first touch:
/// whether it is held, where it is in world units, and how long it has been held.
/// </summary>
public static class InputHandler 
{
	private static float _touchStart;

	public static bool touchDown
	{
		get { return Input.GetMouseButton(0); }
	}

	public static Vector2 touchPos
	{
		get { return Camera.main.ScreenToWorldPoint(Input.mousePosition); }
	}

	/// <summary>
	/// Seconds since the touch began; 0 on the frame it begins.
	/// </summary>
	public static float touchDuration
	{
		get
		{
			if(Input.GetMouseButtonDown(0))
			{
				_touchStart = Time.time;
			}
			return Time.time - _touchStart;
		}
	}
}
