/*
 * Grows a tile while a touch is held and shrinks it after release. Holding makes the collider
 * solid, activates the Tile and raises _swell toward _max. Releasing deactivates the Tile at once
 * but keeps the collider solid until _swell is back at _min, when the scale snaps to 1. Reaching
 * either end starts a bounce animation.
 */
using UnityEngine;

public class SwellControl : MonoBehaviour {

	private GameController _gc;
	public Sprite[] largeBounce;
	public Sprite[] smallBounce;
	private bool _normalScale;

	public float _min = 0.2f;
	public float _max = 1.0f;
	public float _swell;

	private bool _isPhysical;

	private SpriteRenderer _sr;
	private int _spriteIndex;
	private Tile _t;
	private bool _animateBounce;

	void Start () {
		_sr = gameObject.GetComponent<SpriteRenderer>();
		_t = gameObject.GetComponent<Tile>();

		_swell = _min;
		_animateBounce = false;
		_isPhysical = false;
		_t.active = false;
		gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
		
		// At rest the scale shows as 1 rather than _min.
		_normalScale = true;
		_sr.sprite = smallBounce[0];
		_swell = _min;
		updateScale();

		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	public void setSwell(float max){
		_max = max;
	}

	void Update () {

		if(GameController.isPaused || _gc.state != _gc.IN_GAME) return;

		if (InputHandler.touchDown) {
			if(!_isPhysical){
				gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
			}
			_isPhysical = true;
			_t.active = true;

			_normalScale = false;
	        if (_swell < _max) {
				// With _min 0.2 and _max 1, growing takes 0.08 s, and shrinking at 5 per second
				// takes 0.16 s.
				_swell += Time.deltaTime*10;
				if(_swell > _max){
					_swell = _max;
					//play bounce
					_animateBounce = true;
					_spriteIndex = 0;
				}
				updateScale();
	        }
	     }
	     else{
			_isPhysical = false;
			_t.active = false;
	     		// Once the swell reaches _max, it is not rescaled again until the touch ends.
	     		if(_swell > _min){ //not just apparently equal, but smaller, as it floats toward it
	     			_swell -= Time.deltaTime*5;
	     			if(_swell <= _min){
	     				_swell = _min;
						gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
						_animateBounce = true;
						_spriteIndex = 0;
						_normalScale = true;
					}
	     			updateScale();
		        }
	     }

		if(_animateBounce){
			animate();
		}
	}

	void updateScale(){
		Vector3 s = transform.localScale;
		if(_normalScale){
			s.x = 1;
			s.y = 1;
		}
		else{
			s.x = _swell;
			s.y = _swell;
		}
		transform.localScale = s;
	}

	void animate(){
		_spriteIndex ++;
		// Uses large frames after growing and small frames after shrinking, one frame per Update,
		// and holds the last frame when done.
		if(_isPhysical){
			if(_spriteIndex >= largeBounce.Length){
				_spriteIndex = largeBounce.Length - 1;
				_animateBounce = false;
			}
			_sr.sprite = largeBounce[_spriteIndex];
		}
		else{
			if(_spriteIndex >= smallBounce.Length){
				_spriteIndex = smallBounce.Length - 1;
				_animateBounce = false;
			}
			_sr.sprite = smallBounce[_spriteIndex];
		}
	}
}
