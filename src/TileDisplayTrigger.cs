/*
 * Places a sprite offset by half its size and plays its frames once through when the player comes
 * within half the sprite's width, then rests on the first frame. Nothing animates until the
 * GameController returns a player. While canTrigger is false, which Start sets, the animation
 * restarts every frame, so it loops.
 */
using UnityEngine;

public class TileDisplayTrigger : BasicObject {

	public Sprite[] sprites;
	
	protected int fps = 10;
	private int _spriteIndex;
	protected float _fGap;
	protected float _t;
	protected float _halfWidth = 0;
	protected float _halfHeight = 0;
	private bool _animating;

	private GameController _gc;
	private GameObject _player;

	// Use this for initialization
	void Start () {
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_fGap = 1f/fps;
		_t =_fGap;
		canTrigger = false;
	}

	public void setUp(Vector3 pos, 
	                  float xScale = 1, float yScale = 1,
	                  float rot = 0){
		_curPos = pos;
		transform.position = _curPos;
		_spriteIndex = 0;
		_animating = false;
		_sr.sprite = sprites[_spriteIndex];
		
		// Shifts the object right by half its sprite width and down by half its height, measured
		// once from the sprite set just above.
		translateStartPosition(); //see it's function below
		
		//Scale - mirror and resize:
		if(xScale != 1){
			scaleX(xScale);
		}
		if(yScale != 1){
			scaleY(yScale);
		}
		if(rot != 0){
			transform.rotation = Quaternion.Euler( 0, 0, rot);
		}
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
		if(_player == null){
			_player = _gc.GetPlayer();
		}
		else{
			if(!canTrigger || playerDetected()){
				_animating = true;
			}
			if(_animating){
				frameDisplay();
			}
		}
	}
	
	private void frameDisplay(){
		bool changeSprite = false;
		_t -= Time.deltaTime;
		while(_t<0){
			_t +=_fGap;	
			_spriteIndex++;
			changeSprite = true;
		}		
		// Finishing the last frame ends one pass; Update starts another only when its condition
		// holds again.
		if(_spriteIndex >= sprites.Length){
			_spriteIndex = 0;
			_animating = false;
		}
		if(changeSprite){
			_sr.sprite = sprites[_spriteIndex];			
		}
	}
	

	private bool playerDetected(){
		float dist = Utils.distance(_player.transform.position, transform.position);
		// The detection radius is half the sprite width, for example 1.5 units for a sprite 3
		// units wide.
		if(dist < _halfWidth){
			return true;
		}
		return false;
	}
	
}
