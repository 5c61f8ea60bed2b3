/*
 * Spikes that slide out while a touch is held and hide again on release, and kill the player on
 * contact only while exposed. setUp places them and picks the direction, then Start derives the
 * hidden and exposed positions and flags the parent WheelControl.
 */
using UnityEngine;

public class SpikeTouch : BasicObject {

	private GameController _gc;

	public Sprite[] sprites;
	private Vector2 _dir; //determines the vector of the slide

	private Vector3 _hiddenPos;
	private Vector3 _exposedPos;

	private bool _expose;

    private GameObject _player;

    // Use this for initialization
    void Start () {
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_exposedPos = transform.localPosition;
		_hiddenPos = _exposedPos;
		// The hidden position is one sprite size back along _dir; setUp sets _dir, so it must run
		// before Start.
		_hiddenPos.x -= (_dir.x * width);
		_hiddenPos.y -= (_dir.y * height);
		_expose = false;
		transform.parent.gameObject.GetComponent<WheelControl>()._hasTouchSpikes = true;
	}

	public void setUp(Vector3 pos, int spriteIndex){
        _curPos = pos;
        transform.position = _curPos;

		_sr.sprite = sprites[spriteIndex];
		_dir = new Vector2(0, 0);
		// Indexes 0 to 3 slide up, right, down and left. Any other index leaves _dir zero, so the
		// spikes never move.
		if(spriteIndex == 0){
			_dir.y = 1;
		}
		else if(spriteIndex == 1){
			_dir.x = 1;
		}
		else if(spriteIndex == 2){
			_dir.y = -1;
		}
		else if(spriteIndex == 3){
			_dir.x = -1;
		}
		translateStartPosition();
	}

	void translateStartPosition(){
		getSpriteSize();
		Vector3 p = transform.position;
		// Treats pos as the top-left corner and centres the sprite on it.
		p.x += (width * 0.5f);
		p.y -= (height * 0.5f);
		transform.position = p;
	}

	void getSpriteSize(){
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
	}
	
	// Update is called once per frame
	void Update () {
        if(_player == null) 
        {
            _player = _gc.GetPlayer();
            _expose = false;
            return;
        }
        if (InputHandler.touchDown) {
			expose();
		} else {
			retract();
		}
    }

	void retract(){
		_expose = false;
		_curPos = transform.localPosition;
		// Closes 10% of the remaining gap each frame, so after ten frames about 35% is left.
		_curPos.x = (_curPos.x * 0.9f)+(_hiddenPos.x * 0.1f);
		_curPos.y = (_curPos.y * 0.9f)+(_hiddenPos.y * 0.1f);
		transform.localPosition = _curPos;
	}

	void expose(){
		_expose = true;
		_curPos = transform.localPosition;
		_curPos.x = (_curPos.x * 0.9f)+(_exposedPos.x * 0.1f);
		_curPos.y = (_curPos.y * 0.9f)+(_exposedPos.y * 0.1f);
		transform.localPosition = _curPos;
	}

	private void OnTriggerStay2D(Collider2D other)
    {
        // _expose turns true on the first frame the touch is held, before the slide finishes.
        if (other.tag == "Player" && _expose)
        {
            _gc.playerDied();
        }
    }

	public bool exposed(){
		return _expose;
	}
}
