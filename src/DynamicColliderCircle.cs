/*
 * Builds an EdgeCollider2D shaped as a thin arc band. One arc is traced outward at radius and the
 * band comes back at radius + 0.1, then closes on the first point. setUp must run before Start to
 * set the angles; otherwise the band runs from 0 to 360.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicColliderCircle : BasicObject 
{

	private List<Vector2> _verticies = new List<Vector2>();
	private EdgeCollider2D _col;


	private float _startAngle;
	private float _endAngle = 360;

	private bool _hasBreak;
	
	// Use this for initialization
	void Start () 
	{
		_col = gameObject.AddComponent<EdgeCollider2D>();

		float startAngle = _startAngle;
		int itIn = 32;
		// The span is cut into 32 steps: from 0 to 360 the step is 11.25 degrees, giving 33 points
		// because the end angle is included.
		float gap = (_endAngle - _startAngle)/itIn;
		while(startAngle <= _endAngle)
		{
			_verticies.Add(Utils.vectorFromAngle(startAngle, radius));
			startAngle += gap;
		}
		radius += 0.1f;
		// Steps back past the overshoot so the return arc starts at the last angle placed.
		startAngle -= gap;
		while(startAngle >= _startAngle)
		{
			_verticies.Add(Utils.vectorFromAngle(startAngle, radius));
			startAngle -= gap;
		}

		_verticies.Add(_verticies[0]);
		_col.points = _verticies.ToArray();
	}
	
	public void setUp(float fromAngle, float toAngle, bool hasbreak)
	{
		_startAngle = fromAngle;
		_endAngle = toAngle;
		_hasBreak = hasbreak;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void toggleCollider(bool b)
	{
		_col.enabled = b;
	}
}
