/*
 * A spike trap driven by trigger calls. The first call while inactive arms a 0.75 s delay, after
 * which the spikes rise with a sound. Exposure ends 2 s after the last trigger, so a single
 * trigger leaves them up for about 1.25 s. A trigger while the spikes are exposed calls playerDied
 * on the GameController. Frames up to index 6 animate the rise; once exposure ends, the remaining
 * frames play and the trap goes inactive at frame 0.
 */
using UnityEngine;

public class TriggerSpike : BasicObject {
	private GameController _gc;
	public Sprite[] sprites;
	protected int _index;
	protected float _fGap;
	protected float _t;
	public float rotZ;
	private Vector3 _lp;
	private Vector3 _startPosV3;
	private float _dy;
	private float _dyMax;
	public bool expose;
	private float _activeTime;
	private int fps = 15;
	private	float _delay = 0.5f;
	private float _halfWidth;
	private float _halfHeight;

	private float _speed = 0.25f;

	// Use this for initialization
	void Start () {
		active = false;
		expose = false;
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_fGap = 1.0f/fps;
		_t = _fGap;
		_index = 0;
		_sr.sprite = sprites[_index];
	}
	
	// Update is called once per frame
	void Update () {
		if(active){
			if(_delay > 0){
				_delay -= Time.deltaTime;
				if(_delay <= 0){
					_delay = 0;
					if(!expose){
						SoundManager.PlaySFX(SoundManager.SFXTypes.spike_rise, 0.5f, Utils.varyPitch(), false, false);
					}
					expose = true;
				}
			}
			if(_activeTime > 0){
				_activeTime -= Time.deltaTime;
				if(_activeTime <= 0){
					_activeTime = 0;
					expose = false;
				}
			}
		}
		frameDisplay();
	}
	
	
	public void trigger(){
		if(!active){
			_delay = 0.75f;
		}
		active = true;
		// Each call restarts the 2 s window, so repeated triggers keep the spikes up.
		_activeTime = 2.0f;
		if(expose){
			_gc.playerDied();
		}
	}
	
	
	public void setUp(float angle){
		rotZ = angle;		
	}
	
	
	private void frameDisplay(){
		bool changeSprite = false;
		if(expose){
			if(_index < 6){
				_t -= Time.deltaTime;
				while(_t<0){
					_t +=_fGap;
					_index++;
					changeSprite = true;
				}	
			}
		} else {
			// The retract frames run only once the rise has reached frame 6.
			if(_index >= 6){
				_t -= Time.deltaTime;
				while(_t<0){
					_t +=_fGap;
					_index++;
					changeSprite = true;
				}
				if(_index >= sprites.Length){
					_index = 0;
					active = false;
				}
			}
		}
		if(changeSprite){
			_sr.sprite = sprites[_index];			
		}
	}
	
}
