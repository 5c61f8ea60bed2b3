/*
 * A pressure switch. Any collision shows the pressed sprite and plays the click, and leaving
 * restores the sprite. Only the first collision with the Player tells GameController that the
 * water switch was activated.
 */
using UnityEngine;

public class SwitchControl : BasicObject {

	public Sprite[] sprites;
	private GameController _gc;
	private float _halfWidth;
	private float _halfHeight;
	private bool _beenActivated;
	protected int _index;

	void Start () {
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_index = 0;
	}

	public void setUp(Vector3 pos, float rot = 0){

        _curPos = pos;
        transform.position = _curPos;

		//appearance
		_index = 0;
		_sr.sprite = sprites[_index];

		if(rot != 0){
			// Rotation is set before the offset, which still moves along world axes.
			transform.rotation = Quaternion.Euler(0, 0, rot);
		}

		translateStartPosition();
	}

	void translateStartPosition(){
		// The size is measured once and cached in the half-size fields.
		if(_halfWidth == 0) getSpriteSize();
		Vector3 p = transform.position;
		p.x += _halfWidth;
		p.y -= _halfHeight;
		transform.position = p;
		_curPos = p;
	}

	void getSpriteSize(){
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
		_halfWidth = width * 0.5f;
		_halfHeight = height * 0.5f;
	}

	void Update () {

	}

	private void OnCollisionEnter2D(Collision2D coll)
    {
    	if(_index == 0){
			_index = 1;
			_sr.sprite = sprites[_index];
		}
		SoundManager.PlaySFX (SoundManager.SFXTypes.switch_press, 0.7f, 1f, false, true);

		// Sprite and sound respond to every hit; only activation is one-shot.
		if(_beenActivated) return;

       	if (coll.gameObject.tag == "Player"){
   			_beenActivated = true;
   			_gc.waterSwitchActivated();
       	}
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
    	if(_index == 1){
			_index = 0;
			_sr.sprite = sprites[_index];
		}
    }
}
