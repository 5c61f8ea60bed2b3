/*
 * Lowers the water object at one unit per second to a target height. lowering and curY are static,
 * so all instances share them and WaterSplashControl reads them. The controller instance also
 * writes the level to GameController.waterline.
 */
using UnityEngine;

public class WaterControl : BasicObject {
	private GameController _gc;
	public bool controller;
	private float _targetY;
	public static bool lowering;
	public static float curY;

	// Use this for initialization
	void Start () {
		if(controller){
			_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		}
		lowering = false;
		_curPos = transform.position;
		curY = _curPos.y;
	}
	
	// Update is called once per frame
	void Update () {
		if(lowering){
			_curPos.y -= Time.deltaTime;
			if(_curPos.y < _targetY){
				_curPos.y = _targetY;
				lowering = false;
			}
			if(controller){
				_gc.waterline = _curPos.y;
			}
			transform.position = _curPos;
			curY = _curPos.y;
		}

	}

	public void setNewWaterLevel(float ypos){
		_targetY = ypos;
		lowering = true;
	}

}
