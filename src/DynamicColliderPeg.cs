/*
 * On Start, adds a CircleCollider2D whose radius is half the sprite width. It is solid for objects
 * tagged Tile or TileTrigger and a trigger for all other tags.
 */
using UnityEngine;

public class DynamicColliderPeg : DynamicColliderBasic 
{
	private CircleCollider2D _col;
	// Use this for initialization
	void Start () {
		radius = _sr.sprite.bounds.size.x/2.0f;
		_col = gameObject.AddComponent<CircleCollider2D>();
		if(gameObject.tag == "Tile" || gameObject.tag == "TileTrigger")
		{
			_col.isTrigger = false;
		}
		else
		{
			_col.isTrigger = true;
		}
		_col.radius = radius;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void toggleCollider(bool b)
	{
		_col.enabled = b;
	}
}
