/*
 * Places this button in the top-left corner of the main camera's view, inset 0.2 units from each
 * edge, once at Start.
 */
using UnityEngine;

public class MoreRalnozoBtn : BasicUI 
{
	
	Vector3 _pos;
	
	float _edgeRight;
	float _edgeLeft;
	float _edgeTop;
	float _edgeBtm;
	
	float _edgeSpacer = 0.2f;
	
	void Start () 
	{
		positionCog();
	}
	
	
	void positionCog()
	{
		getScreenEdges();
		
		Vector3 pos = new Vector3(_edgeLeft+_edgeSpacer, (_edgeTop-_edgeSpacer), 0);
		
		transform.position = pos;
		_pos = pos;
	}
	
	void getScreenEdges()
	{
		// Viewport (1,1) and (0,0) give the world top-right and bottom-left corners.
		Vector3 viewportPoint = Camera.main.ViewportToWorldPoint( new Vector3(1, 1, 0));
		_edgeRight = viewportPoint.x;
		_edgeTop = viewportPoint.y;
		
		Vector3 viewportPointLeftBtm = Camera.main.ViewportToWorldPoint( new Vector3(0, 0, 0));
		_edgeLeft = viewportPointLeftBtm.x;
		_edgeBtm = viewportPointLeftBtm.y;
	}
}
