/*
 * Each update copies a reference transform's rotation, scale and position, shifted down and left
 * by fixed offsets and rounded to 4 decimals.
 */
using UnityEngine;

public class OffSetMovement : MonoBehaviour {



	private Transform _refTrans;

	private float _offsetX;
	private float _offsetY;

	void Start () {
	


	}

	public void setUp( Transform refTransform, float offsetX = 0.05f, float offsetY = 0.05f ){
		_refTrans = refTransform;
		_offsetX = offsetX;
		_offsetY = offsetY;
	}
	
	// Update is called once per frame
	void Update () {
		// Idle until setUp supplies a reference; with default offsets a reference at (1, 2) gives
		// (0.95, 1.95).
		if( _refTrans == null ){
			return;
		}

		Vector3 pos = _refTrans.position;

		pos.x = Utils.roundToDecimalPlace( (pos.x - _offsetX), 4 );
		pos.y = Utils.roundToDecimalPlace( (pos.y - _offsetY), 4 );


		transform.position = pos;
		transform.rotation = _refTrans.rotation;
		transform.localScale = _refTrans.localScale;

	}
}
