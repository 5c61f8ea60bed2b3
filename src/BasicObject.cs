using UnityEngine;

/// <summary>
/// Base of the level's objects: the sprite renderer, the current position, the sprite's size, a
/// radius, and a trigger that subclasses override.
/// </summary>
public class BasicObject : MonoBehaviour 
{
	protected SpriteRenderer _sr;
	protected Vector3 _curPos;
	protected float width;
	protected float height;
	public float radius;
	public bool active;
	protected bool canTrigger;

	/// <summary>
	/// Runs inside Instantiate, so setUp can use the renderer before Start. The size is that of the
	/// sprite the prefab starts with; setUp methods measure again after changing the sprite.
	/// </summary>
	void Awake () 
	{
		_sr = GetComponent<SpriteRenderer>();
		if(_sr != null && _sr.sprite != null)
		{
			width = _sr.sprite.bounds.size.x;
			height = _sr.sprite.bounds.size.y;
		}
	}

	/// <summary>
	/// Sets the local x scale: -1 mirrors, 4 stretches to four tiles.
	/// </summary>
	protected void scaleX(float s)
	{
		Vector3 ls = transform.localScale;
		ls.x = s;
		transform.localScale = ls;
	}

	protected void scaleY(float s)
	{
		Vector3 ls = transform.localScale;
		ls.y = s;
		transform.localScale = ls;
	}

	public virtual void trigger()
	{

	}
}
