/*
 * Draws a tinted copy of another object's sprite as a drop shadow. setSprite supplies the
 * reference, and Update then copies its position, rotation and scale each frame, offset 0.05 down
 * and left.
 */
using UnityEngine;

public class ShadowControl : MonoBehaviour {

	private SpriteRenderer _sr;
	private Vector3 _startPos;
	private Transform _refObj;
	private GameObject _parGO;

	private float testTime = 1f;

	// Use this for initialization
	void Start () {
		_startPos = transform.position;
		_startPos.x -= 0.05f;
		_startPos.y -= 0.05f;
		transform.position = _startPos;
	}

	public void setSprite(Sprite s, Transform refObj, GameObject parGO){
		_parGO = parGO;
		_refObj = refObj;
		_sr = gameObject.GetComponent<SpriteRenderer>();

		//create texture from sprite
		Texture2D t = Utils.CreateTexture2DFromThreshold(s,new Color(0.047f,0,0.34f,1f));
		Vector2 p = s.pivot;
		float px = s.bounds.size.x * s.pixelsPerUnit;
		float py = s.bounds.size.y * s.pixelsPerUnit;
		// Sprite.Create wants a pivot in 0–1 units, while sprite.pivot is in pixels, so it is
		// divided by the pixel size. A 64-pixel-wide sprite with pivot 32 gives 0.5.
		p.x = p.x/px;
		p.y = p.y/py;
		this._sr.sprite = Sprite.Create(t, s.textureRect, p);

		//Assign pos, rotation scale
		transform.position = _refObj.position;
		transform.localScale = _refObj.localScale;
		transform.rotation = _refObj.rotation;

	}
	
	// Update is called once per frame
	void Update () {
		if(_refObj == null) return;
		Vector3 p = _refObj.position;
		p.x = Utils.roundToDecimalPlace(p.x - 0.05f,4);
		p.y = Utils.roundToDecimalPlace(p.y - 0.05f,4);
		transform.position = p;
		transform.rotation = _refObj.rotation;
		transform.localScale = _refObj.localScale;
	}
}
