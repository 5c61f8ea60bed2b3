/*
 * Flashes a sprite centred on the camera: it fades in at 4 per second (0.25 s), then out at 2 per
 * second (0.5 s), then destroys itself.
 */
using UnityEngine;

public class LightningControl : BasicObject {

	private float _alpha;
	private int _flashCount;

	private float _stepUp = 4f;
	private float _stepDown = 2f;
	private int _numFlash = 2;
	private int _dir = 1;


	// Use this for initialization
	void Start () {
		Vector3 pos = transform.position;

		pos.x = Camera.main.transform.position.x;
		pos.y = Camera.main.transform.position.y;
		transform.position = pos;

		// Parenting to the camera keeps the flash centred as the camera moves; its own z is kept.
		gameObject.transform.parent = Camera.main.transform;



	}


	private void updateAlpha(){
		_sr.color = new Color( 1f, 1f, 1f, _alpha );
	}


	// Update is called once per frame
	void Update () {

		if( _flashCount == 0 ){
			_alpha += _stepUp * Time.deltaTime;
			if( _alpha >= 1f ){
				_alpha = 1f;
				_dir = -1;
				_flashCount++;
			}
		}

		else if( _flashCount == 1 && ( _dir < 0 )){
			_alpha -= _stepDown * Time.deltaTime;
			if( _alpha < 0f ) {
				_alpha = 0f;

				Destroy( gameObject );
			}

		}

		updateAlpha();
	
	}




}
