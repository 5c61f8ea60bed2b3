/*
 * A generator sprite, placed with a half-size offset, that plays its start-up frames once after
 * activateGenerator. It then starts a looping generator sound and holds the last frame shown.
 * Pausing the game halts the animation.
 */
using UnityEngine;

public class WheelGenerator : BasicObject {

	public Sprite[] sprites;

	protected float _halfWidth = 0;
	protected float _halfHeight = 0;

	protected int _index;
	protected float _fGap;
	protected float _t;
	
	protected int fps = 15;
	private bool _active;

	// Use this for initialization
	void Start () {
		_active = false;
		_index = 0;
		_fGap = 1.0f/fps;
		_t = _fGap;
		_sr.sprite = sprites[_index];
	}
	
	public void setUp(Vector3 pos){
		_curPos = pos;
		transform.position = _curPos;
		// Fetched here because translateStartPosition, called next, reads the sprite's bounds.
		_sr = GetComponent<SpriteRenderer>();
		translateStartPosition(); //see it's function below
	}
	
	
	protected void translateStartPosition(){
		if(_halfWidth == 0){						//if the flag has not been instantiated
			getSpriteSize ();						//find the height/width of the sprite			
		}
		
		Vector3 tempV3 = transform.position;
		tempV3.x += _halfWidth;
		tempV3.y -= _halfHeight;
		
		transform.position = tempV3;	//set the position
	}
	
	
	protected void getSpriteSize(){
		Vector3 tempVec = _sr.sprite.bounds.size;
		base.width = tempVec.x;
		base.height = tempVec.y;
		_halfWidth = width * 0.5f;
		_halfHeight = height * 0.5f;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameController.isPaused){
			return;
		}
		if(_active){
			frameDisplay();
		}
	}
	
	private void frameDisplay(){
		bool changeSprite = false;
		_t -= Time.deltaTime;
		while(_t<0){
			_t +=_fGap;	
			_index++;
			changeSprite = true;
		}		
		// Past the last frame, animation stops and the sprite change is skipped, so the index is
		// not used out of range; the loop sound begins.
		if(_index >= sprites.Length){
			_active = false;
			changeSprite = false;
			SoundManager.PlaySFX(SoundManager.SFXTypes.generator_loop, 0.5f, 1f, true);
		}			
		if(changeSprite){
			 _sr.sprite = sprites[_index];			
		}
	}
	
	public void activateGenerator(){
		// Plays the start sound once; the loop sound follows when frameDisplay finishes the
		// frames.
		_active = true;
		SoundManager.PlaySFX(SoundManager.SFXTypes.generator_start, 0.5f, 1f, false, false);
	}
	
}
