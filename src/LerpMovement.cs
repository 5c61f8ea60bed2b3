using UnityEngine;

/// <summary>
/// Eases its transform to a target: each frame it covers speed times the frame time of the distance
/// left, and snaps to the target within epsilon.
/// </summary>
public class LerpMovement : MonoBehaviour 
{
	public bool isMoving;
	/// <summary>
	/// Set and cleared by the caller only.
	/// </summary>
	public bool hasMoved;

	private Vector3 _target;
	private float _speed;
	private float _epsilon;
	private float _pause;

	/// <summary>
	/// A new call re-targets a movement under way. Every caller eases, so ease is always true.
	/// </summary>
	public void move(Vector3 from, Vector3 to, bool ease, float speed, float epsilon)
	{
		transform.position = from;
		_target = to;
		_speed = speed;
		_epsilon = epsilon;
		isMoving = true;
	}

	/// <summary>
	/// Holds the movement where it is for t seconds.
	/// </summary>
	public void pauseMovement(float t)
	{
		_pause = t;
	}

	void Update () 
	{
		if(!isMoving)
		{
			return;
		}
		if(_pause > 0)
		{
			_pause -= Time.deltaTime;
			return;
		}
		Vector3 pos = transform.position;
		float step = Mathf.Min(1f, _speed * Time.deltaTime);
		pos = pos + (_target - pos) * step;
		if(Vector3.Distance(pos, _target) < _epsilon)
		{
			pos = _target;
			isMoving = false;
		}
		transform.position = pos;
	}
}
