/*
 * Keeps a sprite hanging upright on a rotating wheel parent and swings it with the wheel's angular
 * velocity.
 */
using UnityEngine;

public class HangingControl : BasicObject {

	private float _halfWidth;
	private float _halfHeight;

	private WheelControl _wc;

	private float _swingAccel;
	private float _swingVel;
	private int _swingDir = 1;

	// Use this for initialization
	void Start () {
		if( transform.parent != null ){
			_wc = transform.parent.gameObject.GetComponent<WheelControl>();
		}
		

	}
	
	// Update is called once per frame
	void Update () {
		if( _wc == null ){
			return;
		}

		float scale = Utils.randomDistribution( 1, 10 ) * 0.05f;

		if( _swingVel > 0f ){
			_swingDir = -1;
		}
		else {
			_swingDir = 1;
		}

		_swingAccel += _swingDir * Time.deltaTime;
		_swingVel += _swingAccel * Time.deltaTime;

		// Below 1 the wheel counts as still, so the swing decays by 5% per update and snaps to
		// zero under 0.001.
		if( Mathf.Abs(_wc.angleVel) < 1f ){
			_swingVel *= 0.95f;
			if( Mathf.Abs( _swingVel ) < 0.001f ){
				_swingVel = 0f;
			}
		}
		else {
			_swingVel += _wc.angleVel * Time.deltaTime * scale;
		}

		Quaternion thingIAmRotatingWith = transform.parent.rotation;
		// Negating z of a pure z-rotation gives its inverse, cancelling the parent's turn; the
		// swing is then added directly to that quaternion component.
		thingIAmRotatingWith.z *= -1f; //roatations are different directions

		thingIAmRotatingWith.z += _swingVel;
		transform.localRotation = thingIAmRotatingWith;

	}

	public void setUp(Vector3 pos ){
		_curPos = pos;
		transform.position = _curPos;
		translateStartPosition();
	}

	private void translateStartPosition(){
		
		if( _halfWidth == 0f ){
			getSpriteSize();
		}

		Vector3 pos = transform.position;
		pos.x += _halfWidth;
		// Shifts right by half the width and down by a quarter of the height; the size is read
		// once and cached.
		pos.y -= _halfHeight * 0.5f;
		transform.position = pos;
	}

	private void getSpriteSize(){
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;

		_halfWidth = width * 0.5f;
		_halfHeight = height * 0.5f;

	}

}
