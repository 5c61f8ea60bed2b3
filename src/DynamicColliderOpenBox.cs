/*
 * Gives the sprite a closed EdgeCollider2D outline of a box with a slot cut in from the right
 * side. The collider uses a material with low friction and no bounce. toggleCollider works only
 * after setUpCollider has created the collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicColliderOpenBox : DynamicColliderBasic 
{	
	private EdgeCollider2D _col;
	
	
	private List<Vector2> _corners = new List<Vector2>();
	private List<Vector2> _circleVertices = new List<Vector2>();

	// Use this for initialization
	void Start () 
	{
		
	}
	
	public void setUpCollider()
	{
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
		
		_corners.Add(new Vector2(width * -0.46f, height * 0.46f));

		// The outline turns in at the right edge at 0.26h, runs left to x = -0.28w and back out at
		// -0.26h. This leaves a slot 0.52 of the height tall that is open on the right.
		_corners.Add(new Vector2(width * 0.46f, height * 0.46f));
		_corners.Add(new Vector2(width * 0.46f, height * 0.26f));
		_corners.Add(new Vector2(width * -0.28f, height * 0.26f));
		_corners.Add(new Vector2(width * -0.28f, height * -0.26f));
		_corners.Add(new Vector2(width * 0.46f, height * -0.26f));
		_corners.Add(new Vector2(width * 0.46f, height * -0.46f));
		_corners.Add(new Vector2(width * -0.46f, height * -0.46f));
		_corners.Add(new Vector2(width * -0.46f, height * 0.46f));
		

		
		PhysicsMaterial2D mat = new PhysicsMaterial2D();
		// There is slight friction of 0.01, so bodies slow a little rather than slide freely.
		mat.friction = 0.01f;
		mat.bounciness = 0;
		
		_col = gameObject.AddComponent<EdgeCollider2D>();
		_col.sharedMaterial = mat;
		_col.points = _corners.ToArray();
		
	}
	
	public override void toggleCollider(bool b)
	{
		_col.enabled = b;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
