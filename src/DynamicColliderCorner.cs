/*
 * Builds an EdgeCollider2D outline from the sprite size for a corner piece. It samples a circle,
 * then traces box edges joined by an arc taken from those samples. Objects whose name starts with
 * "axe" get a half-circle of radius 0.43 × width, closed by a line along the bottom. Other objects
 * get a quarter arc of radius width centred on the bottom-left corner.
 */
using UnityEngine;
using System.Collections.Generic;


public class DynamicColliderCorner : DynamicColliderBasic 
{
	private EdgeCollider2D _col;
	private List<Vector2> _circleVertices = new List<Vector2>();

	// Use this for initialization
	void Start () {
	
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
		// A step of 11.25 adds up exactly, so there are 33 samples, from 0 to 360 inclusive.
		while(startAngle <= 360)
		{
			if(gameObject.name.StartsWith("axe"))
			{
				_circleVertices.Add(Utils.vectorFromAngle(startAngle, width * 0.43f));
			}
			else
			{
				_circleVertices.Add(Utils.vectorFromAngle(startAngle, width));
			}
			
			startAngle += gap;
		}
		
		
		_col = gameObject.AddComponent<EdgeCollider2D>();
		if(gameObject.name.StartsWith("axe"))
		{
			_verticies.Add(new Vector2(width * 0.43f, height * -.5f));
			// Samples 16 to 32 are angles 180 to 360, a half turn centred on the bottom middle.
			setCurve(16, 32, 1, new Vector2(0, height * -0.5f));
			_verticies.Add(new Vector2(width * -0.43f, height * -.5f));
			_verticies.Add(new Vector2(width * 0.43f, height * -.5f));
		}
		else
		{
			_verticies.Add(new Vector2(width * 0.5f, height * -.5f));
			// Samples 0 to 8 are angles 0 to 90, a quarter turn centred on the bottom-left corner.
			setCurve(0, 8, 1, new Vector2(width * -0.5f, -height * 0.5f));
			_verticies.Add(new Vector2(width * -0.5f, height * 0.5f));
			_verticies.Add(new Vector2(width * -0.5f, height * -.5f));
			_verticies.Add(new Vector2(width * 0.5f, height * -.5f));
		}
		_col.points = _verticies.ToArray();
	}
	
	/// <summary>
	/// Appends circle samples from index from to index to inclusive, each shifted by pivot. Sample
	/// i sits at i × 11.25 degrees.
	/// </summary>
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
}
