/*
 * Places and drives one level piece that sits under a wheel object. setUp positions it from a
 * corner pivot, picks its sprite, wires colliders and flags from the GameObject name and spawns
 * any spikes. addPath, when used, supplies the vertices that prepareMovement turns into local
 * movement limits. Start reads hasPath, _isStomp and _isSlider, so setUp and addPath have to run
 * before it. Each Update takes one branch: a winch follows the wheel's winchAngle, a stomp pauses
 * and bounces with sounds and dust, other path tiles patrol between the limits, and sliders
 * without a path play scrape sounds and may make the player invincible.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tile : BasicObject {

	private WheelControl _wc;
	private GameController _gc;
	private Generator _gen;

	public Sprite[] sprites;
	public int index;

	private bool hasPath;
	private List<Vector2> _pathVertices = new List<Vector2>();
	private Vector2 _startPos;
	private Vector2 _endPos;

	private Vector2 _localLimitMin;
	private Vector2 _localLimitMax;

	/// <summary>
	/// Holds -1, 0 or 1 per axis; an axis whose path ends share a coordinate keeps 0, so the tile
	/// never moves along it.
	/// </summary>
	private Vector2 _dir = new Vector2(0,0);
	private int _pathIndex;
	private Vector2 _pathPos;
	/// <summary>
	/// Speed in local units per second; stompMovement swaps it between 2 and 0.4 at the ends of its
	/// travel.
	/// </summary>
	private float _force = 0.5f;

	private bool _loopedMovement;
	public bool castShadow;

	private float _halfWidth;
	private float _halfHeight;

	private bool _isSlider;
	private bool _isWinch;
	private bool _isStomp;
	/// <summary>
	/// Makes stomp_start play once per move toward the lower limit; it is cleared again at the
	/// bottom.
	/// </summary>
	private bool _stompingDown;
	/// <summary>
	/// Pause in seconds that Update counts down before stompMovement runs again.
	/// </summary>
	private float _delay;

	private List<GameObject> _triggerSpikes = new List<GameObject> ();
	public bool hasSpikes;

	private BoxCollider2D _bc;
	private PolygonCollider2D _pc;
	private CircleCollider2D _cc;

	private DynamicColliderBasic _dc;

	private bool _isActive = true;

	private GameObject _shadow;

	/// <summary>
	/// Previous frame's local position and step length, which sliderMonitor uses to tell when
	/// movement starts and stops.
	/// </summary>
	private Vector3 _llp;
	private float _lastDist;

	/// <summary>
	/// Records that the looped crab_box sound is playing, so it is started and stopped only once
	/// each time.
	/// </summary>
	private bool _looping;

	private GameObject _player;

	// Use this for initialization
	void Start () {
		GameObject go = GameObject.FindWithTag ("GameController");
		_gc = go.GetComponent<GameController> ();
		_gen = go.GetComponent<Generator> ();

		// With a path, the vertex-based _startPos from prepareMovement is replaced by the world
		// position, and that is what resetPos returns to.
		if (hasPath) {
			prepareMovement();
			_startPos = transform.position;
		}

		if (_isStomp || _isSlider) {
			// Only stomps and sliders read _wc, and it comes from the direct parent, so these
			// tiles must already be parented to an object with WheelControl when Start runs.
			_wc = transform.parent.gameObject.GetComponent<WheelControl>();
		}

		_llp = transform.localPosition;

		_looping = false;
	}

	/// <summary>
	/// The sprite is assigned first because translateStartPosition and the spike builders size
	/// things from it. The position passed in is the tile's top-left corner and is shifted to the
	/// centre. Scaling happens after that shift, so the shift uses the unscaled sprite size. The
	/// name-based branches pick the collider and set the special behaviour flags.
	/// </summary>
	public void setUp(Vector3 pos, int spriteIndex, float xScale = 1.0f, float yScale = 1.0f, float rot = 0) {
		_curPos = pos;
		transform.position = _curPos;
		_sr.sprite = sprites [spriteIndex];

		if(rot != 0) {
			Quaternion newRot = Quaternion.Euler (0f, 0f, rot);
			transform.rotation = newRot;
		}

		index = spriteIndex;

		//set up collider if DynamicColliderPoly is on object
		if(this.gameObject.name == "tilePoly") {
			this.gameObject.GetComponent<DynamicColliderPoly> ().setUpCollider (spriteIndex);
			_dc = this.gameObject.GetComponent<DynamicColliderPoly>();

		} else if(this.gameObject.name == "tileCurve") {
			this.gameObject.GetComponent<DynamicColliderCurve> ().setUpCollider (spriteIndex);
			_dc = this.gameObject.GetComponent<DynamicColliderCurve>();

		} else if(this.gameObject.name == "tileCorner") {
			this.gameObject.GetComponent<DynamicColliderCorner> ().setUpCollider (spriteIndex);
			_dc = this.gameObject.GetComponent<DynamicColliderCorner>();

		} else if(this.gameObject.name == "slide") {
			this.gameObject.GetComponent<DynamicColliderCurvedBox> ().setUpCollider ();
			_dc = this.gameObject.GetComponent<DynamicColliderCurvedBox>();
			_isSlider = true;

			// Sprite 3 turns a slide into a deadly box, which Update gives a looping sound; every
			// other slide has its BasicAnim switched off.
			if(spriteIndex == 3) {
				this.gameObject.tag = "Deadly";
				_sr.sortingOrder = 0;
			} else {
				this.gameObject.GetComponent<BasicAnim>().enabled = false;
			}

		} else if(this.gameObject.name == "openBox") {
			this.gameObject.GetComponent<DynamicColliderOpenBox> ().setUpCollider ();
			_dc = this.gameObject.GetComponent<DynamicColliderOpenBox>();
			_sr.sortingLayerName = "Foliage";
			_sr.sortingOrder = 0;
			_isSlider = true;

		} else {
			_bc = this.gameObject.GetComponent<BoxCollider2D>();
			_cc = this.gameObject.GetComponent<CircleCollider2D>();
			_pc = this.gameObject.GetComponent<PolygonCollider2D>();
		}
		// Runs before the spike branches, so _halfWidth is already cached when they size the ring.
		translateStartPosition ();

		// An x value of -1 goes through scaleX, while a y value of -1 is written straight into
		// localScale and other y values go through scaleY.
		if (xScale == -1) {
			scaleX(xScale);
		} else if(xScale != 1) {
			Vector3 ls = transform.localScale;
			ls.x = xScale;
			transform.localScale = ls;
		}

		if (yScale == -1) {
			Vector3 ls = transform.localScale;
			ls.y = yScale;
			transform.localScale = ls;
		} else if(yScale != 1) {
			scaleY(yScale);
		}

		if (this.gameObject.name == "spikePeg") {
			addSpikesToPeg ();

		} else if (this.gameObject.name == "spikeTriggerPeg") {
			addTriggerSpikesToPeg ();
			hasSpikes = true;

		} else if (this.gameObject.name.StartsWith ("spikeTriggerRect")) {
			addTriggerSpikesRect ();
			hasSpikes = true;

		} else if(this.gameObject.name.StartsWith("winch")) {
			_isWinch = true;

		} else if(this.gameObject.name.StartsWith("stomp")) {
			_isStomp = true;
			_stompingDown = false;
		}

		// Recorded after the corner shift and scaling, giving resetPos the centred position.
		_startPos = transform.position;
	}

	/// <summary>
	/// Does nothing unless the parent wheel currently carries the player, so only tiles on the
	/// active wheel are moved back.
	/// </summary>
	public void resetPos() {
		if(!transform.parent.gameObject.GetComponent<WheelControl> ().withPlayer) {
			return; 
		}

		_curPos = _startPos;
		transform.position = _curPos;
	}

	private void getPlayer() {
		_player = _gc.GetPlayer ();
	}

	/// <summary>
	/// SPIKE PEG.
	/// </summary>
	private void addSpikesToPeg() {
		Generator gen = GameObject.FindWithTag ("GameController").GetComponent<Generator> ();

		int num = 0;

		// The ring size depends on the peg's half width: under 0.1 gives 8 spikes, exactly 0.16
		// gives 12, anything else 15. Dividing 360 by these gives whole steps of 45, 30 or 24
		// degrees.
		if (_halfWidth < 0.1f) {
			num = 8;
		} else if (_halfWidth == 0.16f) {
			num = 12;
		} else {
			num = 15;
		}

		Vector3 pp = transform.position;
		pp.x -= 0.04f;
		pp.y += 0.04f;
		float div = 360 / num;
		for(float i = 0; i < 360; i += div) {
			// Each spike sits 0.04 beyond the peg rim at angle i and is rotated by i-90 degrees;
			// setUp on the spike then applies its own corner-to-centre shift to this point.
			Vector3 offset = Utils.vectorFromAngle( i, _halfWidth + 0.04f);
			offset += pp;
			GameObject go = GameObject.Instantiate( gen.TileSpikePF);  
			go.name = "spike";
			go.GetComponent<Tile>().setUp(offset, 0, 1f, 1f, 0);
			go.transform.rotation = Quaternion.Euler (0f, 0f, i-90);
			// Spikes go only into the generator's activeTiles list, so the peg itself keeps no
			// reference to them.
			gen.activeTiles.Add(go);
		}
	}

	/// <summary>
	/// TRIGGER SPIKE PEG.
	/// </summary>
	private void addTriggerSpikesToPeg() {
		Generator gen = GameObject.FindWithTag ("GameController").GetComponent<Generator> ();

		int num = 0;

		if (_halfWidth < 0.1f) {
			num = 8;
		} else if (_halfWidth == 0.16f) {
			num = 12;
		} else {
			num = 15;
		}
		Vector3 pp = transform.position;
		float div = 360 / num;
		for(float i = 0; i < 360; i += div) {
			// Trigger spikes sit 0.04 inside the rim, unlike the fixed spikes outside it, and are
			// kept in _triggerSpikes so trigger can fire them.
			Vector3 offset = Utils.vectorFromAngle( i, _halfWidth - 0.04f);
			offset += pp;

			GameObject go = GameObject.Instantiate( gen.TriggerSpikePF);  
			go.name = "triggerSpike";
			go.transform.position = offset;
			go.transform.rotation = Quaternion.Euler (0f, 0f, i-90);
			go.GetComponent<TriggerSpike>().setUp(i);
			gen.activeTiles.Add(go);

			_triggerSpikes.Add(go);
		}
	}

	/// <summary>
	/// TRIGGER SPIKE 2X2.
	/// </summary>
	private void addTriggerSpikesRect() {
		string s = string.Empty;
		float angle = 0;

		// The digit ending the name picks the facing: 0 gives 90 degrees, 1 gives 0, 2 gives -90
		// and 3 gives 180; any other name leaves the angle at 0.
		if (this.gameObject.name == "spikeTriggerRect0") {
			s = "up";
			angle = 90f;
		}
		if (this.gameObject.name == "spikeTriggerRect1") {
			s = "right";
			angle = 0f;
		}
		if (this.gameObject.name == "spikeTriggerRect2") {
			s = "down";
			angle = -90f;
		}
		if (this.gameObject.name == "spikeTriggerRect3") {
			s = "left";
			angle = 180f;
		}

		Generator gen = GameObject.FindWithTag ("GameController").GetComponent<Generator> ();

		GameObject go = GameObject.Instantiate(gen.TriggerSpikePF);  
		go.name = "triggerSpike";
		go.transform.position = this.transform.position;
		go.transform.rotation = Quaternion.Euler (0f, 0f, angle - 90);
		go.GetComponent<TriggerSpike>().setUp(angle);
		gen.activeTiles.Add(go);

		_triggerSpikes.Add(go);
	}

	/// <summary>
	/// Translates the start position to accomodate for corner pivot for square and rectangle tiles,
	/// edge pivot for circle tiles.
	/// </summary>
	private void translateStartPosition () {
		if (_halfWidth == 0) {
			getSpriteSize ();
		}
			
		// Example: a 0.32 by 0.16 sprite placed at (1, 1) ends at (1.16, 0.92), since x moves
		// right by half the width and y down by half the height. Sizes are computed only while
		// _halfWidth is zero, so later scaling does not change them.
		Vector3 newPos = transform.position;
		newPos.x += _halfWidth;
		newPos.y -= _halfHeight;
		transform.position = newPos;
		_curPos = newPos;
	}
	
	/// <summary>
	/// Also fills width and height, which playerSlideBoxCheck reads; _sr.sprite must already be
	/// assigned.
	/// </summary>
	private void getSpriteSize () {
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
		_halfWidth = width * 0.5f;
		_halfHeight = height * 0.5f;
	}

	public float GetHalfWidth() {
		if (_halfWidth == 0) {
			getSpriteSize ();
		}
		return _halfWidth;
	}

	public float GetHalfHeight() {
		if (_halfHeight == 0) {
			getSpriteSize ();
		}
		return _halfHeight;
	}

	/// <summary>
	/// PATH STUFF!!!
	/// </summary>

	public void addPath(List<Vector2> pv) {
		_pathVertices = pv;
		hasPath = true;
	}

	/// <summary>
	/// Needs at least one vertex, and only the first and last are used. Coordinates are scaled by
	/// 0.08, offset by 0.04 and made relative to the parent, so the limits are local positions.
	/// Example: start (2, 5) and end (10, 5) give x limits 0.20 and 0.84 before subtracting parent
	/// x + 0.08, both y limits become 0.44 minus parent y, and _dir becomes (1, 0).
	/// </summary>
	private void prepareMovement() {
		_startPos = _pathVertices [0];
		_endPos = _pathVertices [_pathVertices.Count - 1];

		_localLimitMin = transform.localPosition;
		_localLimitMax = transform.localPosition;

		// When the x coordinates are equal neither branch runs, so both x limits keep the current
		// local x before the shared subtraction below.
		if (_startPos.x < _endPos.x) {
			_localLimitMin.x = (_startPos.x * 0.08f) + 0.04f;
			_localLimitMax.x = (_endPos.x * 0.08f) + 0.04f;
		} else if(_startPos.x > _endPos.x) {
			_localLimitMax.x = (_startPos.x * 0.08f) + 0.04f;
			_localLimitMin.x = (_endPos.x * 0.08f) + 0.04f;
		}
		_localLimitMin.x -= (transform.parent.position.x + 0.08f);
		_localLimitMax.x -= (transform.parent.position.x + 0.08f);

		if (_startPos.y < _endPos.y) {
			_localLimitMin.y = (_startPos.y * 0.08f) + 0.04f;
			_localLimitMax.y = (_endPos.y * 0.08f) + 0.04f;
		} else {
			_localLimitMax.y = (_startPos.y * 0.08f) + 0.04f;
			_localLimitMin.y = (_endPos.y * 0.08f) + 0.04f;
		}
		_localLimitMin.y -= (transform.parent.position.y);
		_localLimitMax.y -= (transform.parent.position.y);

		// Identical ends leave _dir at zero, so checkDir and move keep the tile still.
		if (_startPos.x == _endPos.x && _startPos.y == _endPos.y) {
			_loopedMovement = true;
		} else {
			if (_startPos.x < _endPos.x) {
				_dir.x = 1;
			} else if(_startPos.x > _endPos.x) {
				_dir.x = -1;
			}
			if (_startPos.y < _endPos.y) {
				_dir.y = 1;
			} else if(_startPos.y > _endPos.y) {
				_dir.y = -1;
			}
		}

		_pathPos = _startPos;
	}

	private Vector3 getPosFromPath(int i) {
		Vector2 oldPos = _pathVertices [i];
		Vector3 newPos = new Vector3 (oldPos.x*0.08f, oldPos.y*0.08f, 0);
		return newPos;
	}

	private Vector3 translatePos(Vector3 pos) {

		if (_halfWidth == 0) {
			getSpriteSize ();
		}

		pos.x += _halfWidth;
		pos.y += _halfHeight;
		return pos;
	}

	/// <summary>
	/// Advances by _dir times _force per second; at the default 0.5 and 60 frames a second, that is
	/// about 0.0083 per frame on each moving axis.
	/// </summary>
	private void move() {
		Vector3 newLoc = new Vector3 (0, 0, 0);

		newLoc.x = (_dir.x * _force);
		newLoc.y = (_dir.y * _force);

		Vector3 final = transform.localPosition + (newLoc * Time.deltaTime);
		transform.localPosition = final;
	}

	/// <summary>
	/// Vertical speed in units per second; its sign follows _dir.y, and it is zero when the path
	/// has no vertical span.
	/// </summary>
	public float getVelY() {
		return _dir.y * _force;
	}

	/// <summary>
	/// Undoes the centre shift on the local position before comparing it with the limits, and flips
	/// an axis once it reaches or passes its limit. The overshoot is not clamped, so the tile can
	/// sit slightly past a limit for a frame. Each flip swaps _pathPos between the two path ends.
	/// </summary>
	private void checkDir() {
		Vector3 pos = transform.localPosition;
		pos.x -= _halfWidth;
		pos.y += _halfHeight;
		Vector2 otherPos = _startPos;
		if (_pathPos == _startPos) {
			otherPos = _endPos;
		}
		if (_dir.x > 0) {
			if (pos.x >= _localLimitMax.x) {
				_dir.x = -1;
				_pathPos = otherPos;
			}
		} else if(_dir.x < 0) {
			if (pos.x <= _localLimitMin.x) {
				_dir.x = 1;
				_pathPos = otherPos;
			}
		}

		if (_dir.y > 0) {
			if (pos.y >= _localLimitMax.y) {
				_dir.y = -1;
				_pathPos = otherPos;
			}
		} else if( _dir.y < 0) {
			if (pos.y <= _localLimitMin.y) {
				_dir.y = 1;
				_pathPos = otherPos;
			}
		}
	}

	/// <summary>
	/// Maps the wheel's winchAngle onto the path span instead of moving by speed; the span runs
	/// along x unless that is zero, and then along y. Example: winchAngle 180 with x limits 0.2 and
	/// 0.84 gives a ratio of 0.5, so x becomes 0.2 + 0.32 = 0.52. Angles outside 0 to 360 are
	/// clamped to the ends.
	/// </summary>
	private void winchMovement() {
		bool horiz = true;
		float totLength = _localLimitMax.x - _localLimitMin.x;
		if (totLength == 0) {
			totLength = _localLimitMax.y - _localLimitMin.y;
			horiz = false;
		}

		float rotRatio = this.gameObject.GetComponentInParent<WheelControl> ().winchAngle / (360.0f);
		if (rotRatio > 1.0f) {
			rotRatio = 1.0f;
		} else if(rotRatio < 0) {
			rotRatio = 0.0f;
		}

		float newLength = rotRatio * totLength;
		_curPos = transform.localPosition;
		if (horiz) {
			_curPos.x = _localLimitMin.x + newLength;
		} else {
			_curPos.y = _localLimitMin.y + newLength;
			// Vertical winches are lowered by half their height, unlike horizontal ones.
			_curPos.y -= _halfHeight;
		}

		transform.localPosition = _curPos;
	}

	/// <summary>
	/// Uses the same limit checks as checkDir, but at each vertical limit it snaps to the limit,
	/// sets a pause, changes speed and returns. At the upper limit it waits 1.5 seconds and then
	/// heads down at force 2. At the lower limit it waits 1 second and rises at 0.4, with dust and
	/// a camera shake if it is on screen. Sounds play only while the parent wheel carries the
	/// player.
	/// </summary>
	private void stompMovement() {
		Vector3 pos = transform.localPosition;
		pos.x -= _halfWidth;
		pos.y += _halfHeight;
		Vector2 otherPos = _startPos;
		if (_pathPos == _startPos) {
			otherPos = _endPos;
		}
		if (_dir.x > 0) {
			if (pos.x >= _localLimitMax.x) {
				_dir.x = -1;
				_pathPos = otherPos;
			}
		} else if(_dir.x < 0) {
			if (pos.x <= _localLimitMin.x) {
				_dir.x = 1;
				_pathPos = otherPos;
			}
		}

		if (_dir.y > 0) {
			if (pos.y >= _localLimitMax.y) {
				if (_wc.withPlayer) {
					SoundManager.PlaySFX (SoundManager.SFXTypes.stomp_lock, 0.6f, Utils.varyPitch(), false, false);
				}
				_dir.y = -1;
				_pathPos = otherPos;
				_delay = 1.5f;
				_force = 2f;

				// The snap converts the corner-based check position back to the centred position
				// before writing it.
				pos.y = _localLimitMax.y;
				pos.x += _halfWidth;
				pos.y -= _halfHeight;
				transform.localPosition = pos;
				return;
			}
		} else if( _dir.y < 0) {
			//play sfx
			if (!_stompingDown && _wc.withPlayer) {
				SoundManager.PlaySFX (SoundManager.SFXTypes.stomp_start, 0.6f, Utils.varyPitch(), false, false);
				_stompingDown = true;
			}
			if (pos.y <= _localLimitMin.y) {
				_dir.y = 1;
				_pathPos = otherPos;
				_delay = 1f;
				_force = 0.4f;
				_stompingDown = false;
				pos.y = _localLimitMin.y;
				pos.x += _halfWidth;
				pos.y -= _halfHeight;
				transform.localPosition = pos;

				if (Utils.isOnScreen (new Vector2 (transform.position.x, transform.position.y))) {
					//do dust puff particle
					Vector3 offset = Utils.vectorFromAngle (transform.eulerAngles.z - 90, _halfHeight);
					// The name stompSmall picks the small puff, the normal shake and the
					// stomp_impact sound; any other stomp uses the big shake and stomp_impact_big.
					bool isSmall = (this.gameObject.name == "stompSmall") ? true : false;
					float rot = transform.eulerAngles.z;
					_gen.createLandDustPuff (transform.position + offset, rot, isSmall);
					//play sfx
					if (isSmall) {
						if (_wc.withPlayer) {
							SoundManager.PlaySFX (SoundManager.SFXTypes.stomp_impact, 0.7f, Utils.varyPitch(), false, false);
						}
						Camera.main.GetComponent<CameraControl> ().shakeCamera ();
					} else {
						Camera.main.GetComponent<CameraControl> ().shakeCameraBig ();
						if (_wc.withPlayer) {
							SoundManager.PlaySFX (SoundManager.SFXTypes.stomp_impact_big, 0.7f, Utils.varyPitch(), false, false);
						}
					}
				}

				return;
			}
		}

		Vector3 newLoc = new Vector3(0, 0, 0);
		newLoc.x = (_dir.x * _force);
		newLoc.y = (_dir.y * _force);
		Vector3 final = transform.localPosition + (newLoc * Time.deltaTime);
		transform.localPosition = final;
	}

	/// <summary>
	/// hasPath takes precedence over _isSlider, so a slider with a path moves along it and never
	/// runs the sound or invincibility code.
	/// </summary>
	void Update () {
		if(hasPath) {
			if(_isWinch) {
				winchMovement();
			} else if(_isStomp) {
				// The stomp pause is spent here, so stompMovement is skipped entirely until _delay
				// drops to zero or below.
				if(_delay > 0) {
					_delay -= Time.deltaTime;
					return;
				}
				stompMovement();
			} else {
				checkDir ();
				move ();
			}

		} else if( _isSlider ) {
			if(_wc.withPlayer) {
				sliderMonitor();

				if(this.gameObject.tag == "Deadly") {
					if(!_looping) {
						_looping = true;
						SoundManager.PlaySFX (SoundManager.SFXTypes.crab_box, 0.5f, 1f, true, true);
					}
				} else if(this.gameObject.tag == "MakeInvincible") {
					if(_player != null) {
						// Recomputed every frame while the wheel carries the player, so
						// invincibility ends as soon as the player leaves the radius.
						_player.GetComponent<PlayerControl>().invincible = playerSlideBoxCheck();
					} else{
						getPlayer();
					}
				}
			} else {
				// Leaving the active wheel stops the looped sound and clears _looping, so the
				// sound restarts when the wheel is active again.
				if(this.gameObject.tag == "Deadly" && _looping) {
					SoundManager.stopSFX (SoundManager.SFXTypes.crab_box);
					_looping = false;
				}
			}
		}
	}

	/// <summary>
	/// Compares this frame's local step with the previous one to detect starts and stops. A step
	/// over 0.01 after one under 0.01 plays scrape at pitch 0.75 plus 10 times the step, capped at
	/// 1: a 0.02 step gives 0.95, and a 0.03 step gives 1. A zero step after one over 0.002 plays
	/// one of three wood sounds.
	/// </summary>
	private void sliderMonitor() {
		Vector3 pos = transform.localPosition;
		float dist = Utils.roundToDecimalPlace (Utils.distance (pos, _llp), 4);
		if (dist > 0.01f && _lastDist < 0.01f) {
			float pv = 0.75f;
			pv += dist * 10.0f;
			if (pv > 1.0f) {
				pv = 1.0f;
			}
			SoundManager.PlaySFX (SoundManager.SFXTypes.scrape, 0.1f, pv, false, true);
		} else if (dist == 0 && _lastDist > 0.002f) {
			//play wood on wood
			int rand = Utils.randomDistribution(1,3,1);
			// Any result other than 1 or 2 selects the third clip.
			if(rand == 1) {
				SoundManager.PlaySFX (SoundManager.SFXTypes.wood_on_wood_1, 1f, 1f, false, false);
			} else if(rand == 2) {
				SoundManager.PlaySFX (SoundManager.SFXTypes.wood_on_wood_2, 1f, 1f, false, false);
			} else {
				SoundManager.PlaySFX (SoundManager.SFXTypes.wood_on_wood_3, 1f, 1f, false, false);
			}
		}

		_llp = pos;
		_lastDist = dist;
	}

	private void toggleCollider(bool b) {
		DynamicColliderBasic dc = this.gameObject.GetComponent<DynamicColliderBasic> ();
		if (dc != null) {
			dc.toggleCollider (b);
		}
	}

	/// <summary>
	/// Trigger when player hits trigger box or is on top of trigger shape.
	/// </summary>
	public override void trigger () {
		//do SPIKE TRIGGER STUFF!!!!!!!!!
		if (hasSpikes) {
			for (int i = 0; i < _triggerSpikes.Count; i++) {
				GameObject go = _triggerSpikes [i];
				go.GetComponent<TriggerSpike> ().trigger ();
			}
		}
	}

	/// <summary>
	/// True when the player's centre is within 40% of this tile's width, measured in x and y only;
	/// a call made before the player is known fetches it and reports false.
	/// </summary>
	private bool playerSlideBoxCheck() {
		if(_player == null) {
			getPlayer();
			return false;
		}

		Vector3 playpos = new Vector3 (_player.transform.position.x, _player.transform.position.y, 0);
		Vector3 thisPos = new Vector3 (this.transform.position.x, this.transform.position.y, 0);
		float dist = Utils.distance (playpos, thisPos);
		float radius = width * 0.4f;

		if (dist <= radius) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// True when the player is within this tile's width plus the player sprite's width; like
	/// playerSlideBoxCheck, it returns false on the call that first fetches the player.
	/// </summary>
	private bool activeCheck() {
		if(_player == null) {
			getPlayer();
			return false;
		}

		Vector3 playpos = new Vector3 (_player.transform.position.x, _player.transform.position.y, 0);
		Vector3 thisPos = new Vector3 (this.transform.position.x, this.transform.position.y, 0);
		float dist = Utils.distance (playpos, thisPos);
		float radius = width + _player.GetComponent<SpriteRenderer>().bounds.size.x;

		if (dist <= radius) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Scans the generator's active tiles for any tagged Hinge whose centre lies within its larger
	/// side plus this tile's width and height.
	/// </summary>
	private bool checkForInteratingObjects() {
		Generator _gen = GameObject.FindWithTag ("GameController").GetComponent<Generator> ();
		float dist = 0;
		float checkRadius = 0;
		for (int i = 0; i < _gen.activeTiles.Count; i++) {
			GameObject go = _gen.activeTiles [i];
			if (go.tag == "Hinge") {
				Debug.Log ("we have a hinge");
				SpriteRenderer sr = go.GetComponent<SpriteRenderer> ();
				if (sr != null) {
					float width = sr.bounds.size.x;
					float height = sr.bounds.size.y;
					checkRadius =  width > height ? width : height;
					checkRadius += this.width + this.height;
					dist = Utils.distance (this.transform.position, go.transform.position);
					if (dist <= checkRadius) {
						return true;
					}
				}
			}
		}

		return false;
	}
}
