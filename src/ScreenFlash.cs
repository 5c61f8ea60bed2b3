/*
 * A white sprite that follows the camera and fades from opaque to clear over about one second,
 * then destroys itself.
 */
using UnityEngine;

public class ScreenFlash : BasicObject {

	float _currentAlpha = 1f;

	void Start () {
		_curPos = transform.position;
	}

	void Update () {
		updateAlpha();
		_curPos.x = Camera.main.transform.position.x;
		_curPos.y = Camera.main.transform.position.y;
		_curPos.z = 0;
		transform.position = _curPos;
	}

	void updateAlpha(){
		_sr.color = new Color(1,1,1,_currentAlpha);
		if(_currentAlpha > 0.0f){
			_currentAlpha -= Time.deltaTime;
		}
		else{
			Destroy (gameObject);
		}
	}
}
