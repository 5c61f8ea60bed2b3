/*
 * Builds a closed EdgeCollider2D outline from the sprite size. It is a box whose top-right part is
 * replaced by an arc of radius width − 0.08, centred on the top-right corner. setUpCollider must
 * run after the sprite is assigned, and toggleCollider needs the collider it creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicColliderCurve : DynamicColliderBasic 
{	
	private EdgeCollider2D _col;
	
	
	
	private List<Vector2> _circleVertices = new List<Vector2>();

	// Use this for initialization
	void Start ()
	{		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setUpCollider(int spriteIndex)
	{
		
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
		
		float startAngle = 0;
		int itIn = 32;
		float gap = 360.0f/itIn;
		while(startAngle <= 360)
		{
			// The radius is 0.08 less than the sprite width.
			_circleVertices.Add(Utils.vectorFromAngle(startAngle, width - 0.08f));
			startAngle += gap;
		}

		
		_col = gameObject.AddComponent<EdgeCollider2D>();
		

		_verticies.Add(new Vector2(width * -0.5f, height * .5f));	
		
		// Samples 16 to 24 are angles 180 to 270, a quarter arc around the top-right corner.
		setCurve(16, 24, 1, new Vector2(width * 0.5f, height *.5f));			

		_verticies.Add(new Vector2(width * 0.5f, height * -.5f));
		
		
		
		// The last corners close the loop back at the starting top-left point.
		_verticies.Add(new Vector2(width * -0.5f, height * -.5f));
		_verticies.Add(new Vector2(width * -0.5f, height * .5f));
			
		

		_col.points = _verticies.ToArray();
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
	
	public override void toggleCollider(bool b)
	{
		_col.enabled = b;
	}
}
