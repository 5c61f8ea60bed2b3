/*
 * Plays the level-exit door. It grows from scale 0.05 to 3, holds briefly, and shrinks back to
 * 0.05. It then plays its sprite frames at 30 fps at full scale. Finally it asks the
 * GameController to show the level-complete menu and destroys itself. Awake caches the renderer
 * and scale so that Start can shrink the door before the first frame.
 */
using UnityEngine;

public class ExitLevelAnim : MonoBehaviour 
{

	private GameController _gc;

	public Sprite [] sprites;
	protected int _index;
	protected float _fGap;
	protected float _t;
	protected SpriteRenderer _sr;
	
	private bool _animate;
	private Vector3 _ls;
	public bool oneShot;

	
	private int fps = 30;
	private float _scale = 1;
	private float _pause = 0.5f;
	private bool _expandDoor;
	// Use this for initialization
	void Awake ()
	{
		_sr = GetComponent<SpriteRenderer>(); 
		_index = 0;
		_fGap = 1.0f / fps;
		_t = _fGap;
		_animate = false;
		_ls = transform.localScale;
		_scale = 1f;
		_expandDoor = true;
	}

	void Start () 
	{
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		
		_index = 0;
		_sr.sprite = sprites[0];
		_scale = 0.05f;
		_ls.x = _scale;
		_ls.y = _scale;
		transform.localScale = _ls;

	}
	
	public void SetFirstFrame(int fn)
	{
		_index = fn;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if(!_animate)
		{
			doorScaleAnimate();
		}
		else
		{		
			// On the first animated update, this switches from the scaling door to full scale and
			// frame 1.
			if(_index == 0)
			{
				_index = 1;
				_ls.x = 1;
				_ls.y = 1;
				transform.localScale = _ls;
				_sr.sprite = sprites[_index];
				_animate = true;
			}
			animateFrames();
		}
		
	}
	
	// animate the door (grow, pause, shrink) before playing the frame animation
	private void doorScaleAnimate()
	{
		if(_expandDoor)
		{
			// Growth compounds: at scale 0.05 and deltaTime 0.016, the new scale is 0.05 × 1.114,
			// about 0.0557, and each step gets faster as the scale rises.
			_scale *= 1 + _scale + (Time.deltaTime * 4);
			if(_scale > 3.0f)
			{
				_scale = 3.0f;
				// Once capped at 3, the door holds for _pause (0.5 s) before it starts shrinking.
				if(_pause > 0 )
				{
					_pause -= Time.deltaTime;
				}
				else
				{
					
					_expandDoor = false;
				}
					
			}
			
		}		
		else
		{
			// The shrink factor falls as the scale grows: at scale 3 and deltaTime 0.016 it is 0.8
			// − 0.048 = 0.752.
			_scale *= (0.8f - (Time.deltaTime * _scale));
			if(_scale < 0.05f)
			{
				_scale = 0.05f;
				_animate = true;
				
			}
		}
		_ls.x = _scale;
		_ls.y = _scale;
		transform.localScale = _ls;
	}
	
	private void animateFrames()
	{
		
		bool changeFrame = false;
		_t -= Time.deltaTime;
		while( _t < 0 )
		{
			_t += _fGap;
			_index ++;
			changeFrame = true;
		}
		
		// Past the last frame, changeFrame is cleared so sprites[_index] is never read out of
		// range. The menu is then requested and the object destroyed.
		if(_index >= sprites.Length)
		{
				changeFrame = false;
				_gc.addLevelCompleteMenu();
				Destroy(gameObject);
		}
		
		if(changeFrame)
		{
			
			_sr.sprite = sprites[_index];
		}		
	}
	
}
