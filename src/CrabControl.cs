/*
 * Plays a crab's idle sprite loop at a fixed frame rate, with a pause between loops. setUp moves
 * the crab right by half its sprite width and down by half its height, and mirrors it when dir is
 * -1. Update holds off animating until the wait runs out.
 */
using UnityEngine;

public class CrabControl : BasicObject 
{

	public Sprite[] idleSprites;
	public Sprite[] walkSprites;
	public enum State { IDLE, WALK };


	private Sprite[] _curSprites;
	private float _halfWidth;
	private float _halfHeight;
	protected int _index;
	protected float _fGap;
	protected float _t;
	private int _dir;
	private int fps = 15;
	private float _wait = 3f;

	private State _state;
	
	// Use this for initialization
	void Start () 
	{
		_index = 0;
		// Seconds per frame: at 15 fps this is 1/15, about 0.067 s.
		_fGap = 1.0f / fps;
		_t = _fGap;
		_state = State.IDLE;
		_curSprites = idleSprites;
		_sr.sprite = _curSprites[_index];

	}
	
	public void setUp(Vector3 pos, int dir)
	{
		_curPos = pos;
		transform.position = _curPos;
		_dir = dir;
		translateStartPosition();
		if(dir == -1)
		{
			scaleX(-1);
		}

	}


	protected void translateStartPosition()
	{
		// The sprite size is measured only once, the first time the offset is needed.
		if(_halfWidth == 0)
		{
			getSpriteSize();
		}
		
		Vector3 newPos = transform.position;
		newPos.x += _halfWidth;
		newPos.y -= _halfHeight;
		transform.position = newPos;
		
	}

	protected void getSpriteSize()
	{
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
		_halfWidth = width * 0.5f;
		_halfHeight = height * 0.5f;	
	}

	// Update is called once per frame
	void Update ()
	{
		if(_wait > 0)
		{
			_wait -= Time.deltaTime;
			return;
		}

		bool changeFrame = false;
		_t -= Time.deltaTime;
		// This catches up on several frames after a long update: with _t 0.05 and deltaTime 0.15,
		// _t becomes -0.1 and two frames are advanced.
		while( _t < 0 )
		{
			_t += _fGap;
			_index ++;
			changeFrame = true;
		}

		if(_index >= _curSprites.Length)
		{
			_index = 0;
			// After the last frame the loop restarts at 0 and waits half the value drawn from
			// Utils.randomDistribution.
			_wait = Utils.randomDistribution(1, 5, 1) * 0.5f;;
		}

		if(changeFrame)
		{
			_sr.sprite = _curSprites[_index];
		}
		
		
	}
}
