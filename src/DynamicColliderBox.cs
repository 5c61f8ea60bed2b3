/*
 * On Start, adds a BoxCollider2D the size of the sprite. disable and reEnable switch it firmly off
 * and on, and toggleCollider is ignored while it is dormant.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicColliderBox : DynamicColliderBasic 
{
	private BoxCollider2D _col;
	
	
	private List<Vector2> _corners = new List<Vector2>();
	private bool dormant;

	// Use this for initialization
	void Start () 
	{
		_col = gameObject.AddComponent<BoxCollider2D>();
		
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
		_col.size = new Vector2(width, height);

	}
	
	public void disable()
	{
		_col.enabled = false;
		dormant = true;
	}
	
	public void reEnable()
	{
		_col.enabled = true;
		dormant = false;
	}
	
	public override void toggleCollider(bool b)
	{
		// A disabled collider stays off until reEnable is called, whatever toggle calls arrive.
		if(dormant)
		{
			return;
		}
		
		_col.enabled = b;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
