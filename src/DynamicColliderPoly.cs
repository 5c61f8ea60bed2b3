/*
 * Adds a PolygonCollider2D shaped as a right triangle covering half the sprite rectangle, with the
 * right angle chosen by spriteIndex. Each case lists three corners and then repeats the first.
 * Indices 0 to 3 use the width and height already on the object; only index 4 reads them from the
 * current sprite. Any other index gives an empty point list.
 */
using UnityEngine;

public class DynamicColliderPoly : DynamicColliderBasic 
{
	private PolygonCollider2D _col;
	// Use this for initialization
	void Start () {
	
	}

	
	public void setUpCollider(int spriteIndex)
	{
		_col = gameObject.AddComponent<PolygonCollider2D>();
		// Index 0: top-right, bottom-right and bottom-left, so the right angle is at the
		// bottom-right.
		if(spriteIndex == 0)
		{
			_verticies.Add(new Vector2(width * 0.5f, height * 0.5f));
			_verticies.Add(new Vector2(width * 0.5f, height * -.5f));
			_verticies.Add(new Vector2(width * -0.5f, height * -.5f));
			_verticies.Add(new Vector2(width * 0.5f, height * 0.5f));
		}
		else if(spriteIndex == 1)
		{
			_verticies.Add(new Vector2(width * -0.5f, height * 0.5f));
			_verticies.Add(new Vector2(width * 0.5f, height * -.5f));
			_verticies.Add(new Vector2(width * -0.5f, height * -.5f));
			_verticies.Add(new Vector2(width * -0.5f, height * 0.5f));
		}
		else if(spriteIndex == 2)
		{
			_verticies.Add(new Vector2(width * -0.5f, height * 0.5f));
			_verticies.Add(new Vector2(width * 0.5f, height * 0.5f));
			_verticies.Add(new Vector2(width * -0.5f, height * -.5f));
			_verticies.Add(new Vector2(width * -0.5f, height * 0.5f));
		}
		else if(spriteIndex == 3)
		{
			_verticies.Add(new Vector2(width * -0.5f, height * 0.5f));
			_verticies.Add(new Vector2(width * 0.5f, height * 0.5f));
			_verticies.Add(new Vector2(width * 0.5f, height * -.5f));
			_verticies.Add(new Vector2(width * -0.5f, height * 0.5f));
		}
		else if(spriteIndex == 4)
		{
			width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
			_verticies.Add(new Vector2(width * 0.5f, height * 0.5f));
			_verticies.Add(new Vector2(width * 0.5f, height * -.5f));
			_verticies.Add(new Vector2(width * -0.5f, height * -.5f));
			_verticies.Add(new Vector2(width * 0.5f, height * 0.5f));
		}
		_col.points = _verticies.ToArray();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void toggleCollider(bool b)
	{
		_col.enabled = b;
	}
}
