using UnityEngine;

/// <summary>
/// An axe that swings like a pendulum from the middle of its top edge. It kills through the
/// TileDetection beside it, tagged "Deadly", like the other hazards.
/// </summary>
public class AxeControl : BasicObject 
{
	/// <summary>
	/// Degrees to each side.
	/// </summary>
	public float swingAngle = 40f;
	/// <summary>
	/// Seconds for a swing there and back.
	/// </summary>
	public float swingTime = 2f;

	private Vector3 _hinge;
	private float _time;

	/// <summary>
	/// pos is the top-left corner of the axe hanging straight down.
	/// </summary>
	public void setUp(Vector3 pos)
	{
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
		_curPos = pos;
		_curPos.x += width * 0.5f;
		_curPos.y -= height * 0.5f;
		transform.position = _curPos;
	}

	void Start () 
	{
		// The hinge is kept in the parent's space, so a wheel carries the axe round with it.
		_hinge = transform.localPosition;
		_hinge.y += height * 0.5f;
	}

	void Update () 
	{
		if(GameController.isPaused)
		{
			return;
		}
		_time += Time.deltaTime;
		float angle = swingAngle * Mathf.Sin(_time * 2f * Mathf.PI / swingTime);
		Vector2 arm = Utils.vectorFromAngle(angle - 90f, height * 0.5f);
		transform.localPosition = new Vector3(_hinge.x + arm.x, _hinge.y + arm.y, _hinge.z);
		transform.localRotation = Quaternion.Euler(0, 0, angle);
	}
}
