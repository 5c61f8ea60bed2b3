/*
 * setUp positions the object, gives its child display a sprite and randomly mirrors it; it must
 * precede setDisplayTransformParent, which uses that display.
 */
using UnityEngine;

public class OuterCircleControl : BasicObject {

	public Sprite[] sprites;
	private GameObject _display;


	void Start () {
		
	}


	public void setUp( Vector3 pos, int spriteIndex ){
		_curPos = pos;
		transform.position = _curPos;

		Transform displayTransform = transform.FindChild( "OuterCircleDisplay");

		_display = displayTransform.gameObject;

		// Oversized indices wrap by subtraction, so 7 with 5 sprites picks 2.
		while( spriteIndex >= sprites.Length ){
			spriteIndex -= sprites.Length;
		}

		_display.GetComponent<SpriteRenderer>().sprite = sprites[spriteIndex];

		int comptX = Utils.randomPosOrNeg();
		int comptY = Utils.randomPosOrNeg();

		Vector3 eulers = _display.transform.eulerAngles;


		// A 180-degree turn about y or x mirrors the display horizontally or vertically.
		if( comptX == -1 ){
			eulers.y = -180f;
		}
		if( comptY == -1 ){
			eulers.x = -180f;
		}

		_display.transform.eulerAngles = eulers;
	}

	public void setDisplayTransformParent( Transform t ){
		_display.transform.parent = t;
	}

	void Update () {
	
	}
}
