/*
 * Gives the sprite a closed EdgeCollider2D outline of a box with cut corners, inset 5 to 10
 * percent from the sprite edges. The collider uses a physics material with no friction and no
 * bounce. Start only records the sprite size; setUpCollider reads the size again and builds the
 * collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicColliderCurvedBox : DynamicColliderBasic 
{	
	private EdgeCollider2D _col;
	
	
	private List<Vector2> _corners = new List<Vector2>();
	private List<Vector2> _circleVertices = new List<Vector2>();

	// Use this for initialization
	void Start () 
	{
		
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
		
	}
	
	public void setUpCollider()
	{
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
		
		// Nine points: each corner is cut by a short diagonal, so the top-left runs from (-0.45w,
		// 0.4h) to (-0.4w, 0.45h). The last point repeats the first to close the loop.
		_corners.Add(new Vector2(width * -0.45f, height * 0.4f));
		_corners.Add(new Vector2(width * -0.4f, height * 0.45f));
		_corners.Add(new Vector2(width * 0.4f, height * 0.45f));
		_corners.Add(new Vector2(width * 0.45f, height * 0.4f));
		_corners.Add(new Vector2(width * 0.45f, height * -0.4f));
		_corners.Add(new Vector2(width * 0.4f, height * -0.45f));
		_corners.Add(new Vector2(width * -0.4f, height * -0.45f));
		_corners.Add(new Vector2(width * -0.45f, height * -0.4f));
		_corners.Add(new Vector2(width * -0.45f, height * 0.4f));
		

		
		// A new material is made on each call; zero friction lets bodies slide along the edges.
		PhysicsMaterial2D mat = new PhysicsMaterial2D();
		mat.friction = 0;
		mat.bounciness = 0;
		
		_col = gameObject.AddComponent<EdgeCollider2D>();
		_col.sharedMaterial = mat;
		_col.points = _corners.ToArray();
		
	}
	
	private void setCurve(int from, int to, int dir, Vector2 pivot)
	{
		for(int i = from; i <= to; i += dir)
		{
			Vector2 curCirclePoint = _circleVertices[i];
			curCirclePoint.x += pivot.x;
			curCirclePoint.y += pivot.y;
			_verticies.Add(curCirclePoint);
		}
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
