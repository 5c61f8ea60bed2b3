/*
 * Shows the first sprite until activate is called, then plays the rest once at 15 fps and rests on
 * the last.
 */
using UnityEngine;

public class HatchControl : BasicObject {


	public Sprite[] sprites;
	private int _index;
	protected float _fGap;
	protected float _t;
	protected bool _animComplete;

	private bool _animate;

	protected int fps = 15;



	// Use this for initialization
	void Start () {
		_animate = false;
		_animComplete = false;
		_sr.sprite = sprites[0];
		_fGap = 1f / fps;
		_t = _fGap;
	}
	
	// Update is called once per frame
	void Update () {
		if( !_animate ){
			return;
		}
		if( _animComplete ){
			return;
		}
		
		bool changeSpriteFlag = false;

		_t -=  Time.deltaTime;
		while( _t < 0f){
			_t += _fGap;
			_index++;
			changeSpriteFlag = true;
		}
		if( _index >= sprites.Length){
			_animComplete = true;
			_index = sprites.Length - 1;
		}
		if( changeSpriteFlag ){
			_sr.sprite = sprites[_index];
		}
	}

	public void activate(){
		// Repeat calls are ignored; frame 1 shows at once and the timer continues from its current
		// value.
		if( _animate ){
			return;
		}
		_animate = true;
		_index = 1;
		_sr.sprite = sprites[_index];

	}

}
