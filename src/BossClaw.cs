/*
 * Drives a boss claw through a chain of waypoints, each on a wheel. setUp collects the generator's
 * extras named n as waypoints, in list order, moves to the first and starts in GRAB. Each Update
 * runs movement and then animation. GRAB holds frame 0 until the claw nears the screen, then plays
 * once into IDLE, and HIT also plays once into IDLE. In FALL the claw leaves its wheel and drops
 * until it passes the next waypoint's height, then jumps there and grabs again; past the last
 * waypoint it destroys itself. A bomb hit unlocks the wheel and sets HIT, and touching the player
 * kills it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossClaw : MonoBehaviour 
{
	private GameController _gc;
	private Generator _gen;
	private SpriteRenderer _sr;
	private int _posIndex;
	private Vector3 _nextPos;

	public Sprite[] idleSprites;
	public Sprite[] hitSprites;
	public Sprite[] fallSprites;
	public Sprite[] grabSprites;

	private Sprite[] _curSprites;
	private int _index;
	private float _fGap;
	private float _t;
	private int fps = 10;
	private bool _grabActive;
	public enum State
	{
		IDLE,
		HIT,
		FALL,
		GRAB
	};
	public State _state;
	
	private List<Transform> _ts = new List<Transform>();

	private float _wait = 1f;
	private bool _playRattle;
	private Vector3 _curPos;
	private float _vy;


	//-------------
	// Functions
	//-------------
	void Start ()
	{
		_index = 0;
		_fGap = 1f / fps;
		_t = _fGap;
	}

	public void setUp(string n, Generator gen, GameController gc)
	{
		_gen = gen;
		_gc = gc;
		_sr = this.gameObject.GetComponent<SpriteRenderer>();
		_posIndex = 0;
		for (int i = 0; i < _gen.extras.Count; i++)
		{
			GameObject go = _gen.extras[i];
			if (go != null)
			{
				if (go.name == n)
				{
					_ts.Add(go.transform);
				}
			}
		}

		setNewPos();
		
		_curSprites = grabSprites;
		// The state is set directly, so setState's rotation reset and _grabActive clear are
		// skipped here.
		_state = State.GRAB;
	}

	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Bomb")
		{
			// A bomb hit unlocks the claw's wheel. A falling claw has left its wheel, which the hit
			// that made it fall has unlocked already.
			if (this.transform.parent != null)
			{
				this.transform.parent.gameObject.GetComponent<WheelControl>().unlockWheel();
			}
			coll.gameObject.GetComponent<Bomb>().blowUp();
			setState(State.HIT);
			SoundManager.PlaySFX(SoundManager.SFXTypes.boss_hit, 0.7f, Utils.varyPitch(), false, false);
		}
		else if (coll.gameObject.tag == "Player")
		{
			_gc.playerDied();
		}
	}

	void Update()
	{
		if (GameController.isPaused)
		{
			return;
		}

		movementControl();
		frameDisplay();

		if (_playRattle)
		{
			if (_wait > 0f)
			{
				_wait -= Time.deltaTime;
			}
			else
			{
				SoundManager.PlaySFX(SoundManager.SFXTypes.boss_rattle, 0.6f, 1f, false, false);
				_playRattle = false;
			}
		}
	}

	public void setState(State newState)
	{
		// Re-entering the current state is ignored, so a second bomb hit during HIT does not
		// restart the hit animation.
		if (_state == newState)
		{
			return;
		}

		_state = newState;
		if (newState == State.IDLE)
		{
			_curSprites = idleSprites;
			_index = 0;
			Quaternion q = this.transform.rotation;
			q.z = 0f;
			this.transform.rotation = q;
		}
		else if (newState == State.HIT)
		{
			_curSprites = hitSprites;
			_index = 0;
		}
		else if (newState == State.FALL)
		{
			_curSprites = fallSprites;
			_index = 0;
			this.transform.parent = null;

			// The positive start makes the claw rise briefly. movementControl lowers the step by
			// 0.5 per second, so upward motion stops after about 0.2 s.
			_vy = 0.1f;
		}
		else if (newState == State.GRAB)
		{
			_curSprites = grabSprites;
			_index = 0;
			Quaternion q = this.transform.rotation;
			q.z = 0f;
			this.transform.rotation = q;
			_grabActive = false;
		}
	}

	private void frameDisplay()
	{
		bool change = false;
		
		_t -= Time.deltaTime;
		while (_t < 0f)
		{
			_t += _fGap;
			_index++;
			change = true;
		}

		if (_state == State.GRAB)
		{
			if (!_grabActive)
			{
				// Until movementControl sets _grabActive, the frame counter stays pinned at 0, so
				// the grab plays only once the claw is near view.
				_index = 0;
			}
		}

		if (_index >= _curSprites.Length)
		{
			if (_state == State.IDLE || _state == State.FALL)
			{
				_index = 0;
			}
			else
			{
				// Only the right claw schedules the rattle, which Update plays 3 s later.
				if (_state == State.GRAB && this.gameObject.name.StartsWith("Right"))
				{
					_playRattle = true;
					_wait = 3f;
				}
				setState(State.IDLE);
				// HIT and GRAB play once. The sprite is not updated in this tick, and IDLE frames
				// show from the next frame step.
				change = false;
				return;
			}
		}

		if (change)
		{
			_sr.sprite = _curSprites[_index];

			if (_state == State.GRAB)
			{
				if (_index == 6)
				{
					if (this.gameObject.name.StartsWith("Left"))
					{
						SoundManager.PlaySFX(SoundManager.SFXTypes.boss_claw_grab_1, 1f, 1f, false, false);					
					}
				}
				else if (_index == 10)
				{
					if (this.gameObject.name.StartsWith("Right"))
					{
						SoundManager.PlaySFX(SoundManager.SFXTypes.boss_claw_grab_2, 1f, 1f, false, false);					
					}
				}
			}
		}
	}

	private void movementControl()
	{
		if (_state == State.FALL)
		{
			_curPos = this.transform.position;
			// _vy is a per-frame step, lowered by 0.5 for each second of elapsed time.
			_vy -= Time.deltaTime * 0.5f;
			_curPos.y += _vy;
			this.transform.position = _curPos;

			// Passing below the next waypoint's height ends the fall. setNewPos then snaps to that
			// waypoint, or destroys the claw if none remain.
			if (_curPos.y < _nextPos.y)
			{
				setState(State.GRAB);
				_posIndex++;
				setNewPos();
			}
		}
		else if (_state == State.GRAB)
		{
			if (!_grabActive)
			{
				if (Utils.isOnScreen(new Vector2(this.transform.position.x, this.transform.position.y - 1f)))
				{
					_grabActive = true;					
				}
			}
		}
	}

	private void setNewPos()
	{
		if (_posIndex >= _ts.Count)
		{
			Destroy(this.gameObject);
			return;
		}
		
		Vector3 v = this.transform.position;
		v.x = _ts[_posIndex].position.x;
		v.y = _ts[_posIndex].position.y;
		this.transform.position = v;
		setParent();
		
		if (_posIndex + 1 < _ts.Count)
		{
			_nextPos = _ts[_posIndex + 1].position;
		}
		else
		{
			// The last waypoint has no successor, so the fall target is moved 3 units below its
			// stored height.
			_nextPos.y -= 3f;
		}
	}

	private void setParent()
	{
		for (int i = 0; i < _gen.wheels.Count; i++)
		{
			GameObject go = _gen.wheels[i];
			float dist = Utils.distance(this.transform.position, go.transform.position);
			// Every wheel within its radius is assigned in turn, so the last matching wheel in the
			// list becomes the parent; if none matches, the parent is unchanged.
			if (dist <= go.GetComponent<WheelControl>().radius)
			{
				this.transform.parent = go.transform;
			}
		}
	}
}
