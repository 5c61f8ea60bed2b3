/*
 * Animates a spawner sprite on a wheel and creates bomb objects from it. setUp places it and shows
 * frame 0. Update then either watches the parent WheelControl or steps frames through
 * frameDisplay. When the wheel's withPlayer flag turns on, a run starts from frame 8 after a short
 * delay. Frame 11 plays the hatch sound and frame 16 instantiates BombPF on the same wheel.
 * triggerNextBomb restarts a full run from frame 0, but only while the wheel reports itself
 * locked.
 */
using UnityEngine;

public class BombSpawner : BasicObject
{
	private GameController _gc;
	private GameObject _player;
	public Sprite[] sprites;
	private int _spriteIndex;
	protected int fps = 10;
	protected float _fGap;
	protected float _t;
	protected float _halfWidth;
	protected float _halfHeight;
	private float _wait = 0.5f;
	private bool _animating;
	public GameObject BombPF;
	private GameObject _bomb;
	private bool _parentActive;

	//-------------
	// Functions
	//-------------
	void Start ()
	{
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_fGap = 1f / fps;
		_t = _fGap;
		_animating = false;
	}

	public void setUp(Vector3 pos, float xScale = 1f, float yScale = 1f)
	{
		_curPos = pos;
		_curPos.x -= 0.04f;
		this.transform.position = _curPos;
		_spriteIndex = 0;
		_animating = false;
		_sr.sprite = sprites[_spriteIndex];
		// After the small leftward nudge, the position is shifted right and down by half the
		// sprite size.
		translateStartPosition();
		if (xScale != 1f)
		{
			scaleX(xScale);
		}

		if (yScale != 1f)
		{
			scaleY(yScale);
		}
	}

	protected void translateStartPosition()
	{
		// The half-size is measured once and then cached; a zero half-width is taken to mean it
		// has not been measured yet.
		if (_halfWidth == 0f)
		{
			getSpriteSize();
		}
		
		Vector3 v = this.transform.position;
		v.x += _halfWidth;
		v.y -= _halfHeight;
		this.transform.position = v;
	}

	protected void getSpriteSize()
	{
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;

		_halfWidth = width * 0.5f;
		_halfHeight = height * 0.5f;
	}

	void Update()
	{
		if (GameController.isPaused)
		{
			return;
		}

		if (_animating)
		{
			if (_wait > 0f)
			{
				_wait -= Time.deltaTime;
			}
			else
			{
				frameDisplay();
			}
		}
		else
		{
			// Only a change of withPlayer from false to true starts a run, and _parentActive must
			// fall back to false before the next start.
			if (!_parentActive)
			{
				if (this.transform.parent.gameObject.GetComponent<WheelControl>().withPlayer)
				{
					_parentActive = true;
					_animating = true;
					_spriteIndex = 8;
					_wait = 0.5f;
				}
			}
			else
			{
				if (!this.transform.parent.gameObject.GetComponent<WheelControl>().withPlayer)
				{
					_parentActive = false;
				}
			}
		}
	}

	private void frameDisplay()
	{
		bool change = false;
		
		// Frames advance at fps. For example, with _fGap 0.1 and a 0.25 s frame, _t goes from 0.1
		// to -0.15, the loop steps twice, and 0.05 is left over.
		_t -= Time.deltaTime;
		while (_t < 0f)
		{
			_t += _fGap;
			_spriteIndex++;
			change = true;
			// Frames 11 and 16 have their own action, so the catch-up stops on them.
			if (_spriteIndex == 11 || _spriteIndex == 16) break;
		}

		if (_spriteIndex >= sprites.Length)
		{
			_spriteIndex = 0;
			_animating = false;
		}

		if (change)
		{
			if (_spriteIndex == 16)
			{
				if (_gc.GetPlayer() == null)
				{
					// With no player, the index drops back to 15, so the next tick reaches 16
					// again and the bomb waits until a player exists.
					_spriteIndex = 15;
				}
				else
				{
					generateBomb();	
				}
			}
			else if (_spriteIndex == 11)
			{
				SoundManager.PlaySFX(SoundManager.SFXTypes.bomb_hatch, 0.7f, 1f, false, false);				
			}
			
			_sr.sprite = sprites[_spriteIndex];
		}
	}

	public void triggerNextBomb()
	{
		if (!this.transform.parent.gameObject.GetComponent<WheelControl>().isLocked())
		{
			return;
		}

		_animating = true;
		_spriteIndex = 0;
		// A zero wait starts the run at once, unlike the 0.5 s delay used when withPlayer starts
		// it.
		_wait = 0f;
	}

	private void generateBomb()
	{
		GameObject bomb = Instantiate(BombPF);
		Vector3 v = this.transform.position;
		// The bomb appears half a sprite width left of the spawner's position and 0.8 of a
		// half-height above it.
		v.x -= _halfWidth;
		v.y += _halfHeight * 0.8f;
		bomb.GetComponent<Bomb>().setUp(v, 0);
		bomb.GetComponent<Bomb>().setSpawner(this.gameObject);
		bomb.transform.parent = this.transform.parent;
	}
}
