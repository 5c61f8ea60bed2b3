/*
 * A turnable wheel the player rides. When the player comes within radius, the wheel becomes the
 * player's parent and takes the camera. While the player stays on it, touch drags turn it by the
 * touch's angle around its centre, and after release the spin decays. Winch wheels wind as they
 * are dragged and unwind on their own at 80 degrees per second. Locked wheels on boss levels move
 * at most 0.3 degrees either way. Auto-turn replaces input with a ramped spin.
 */
using UnityEngine;

public class WheelControl : BasicObject {
	public Sprite[] sprites;
	public Sprite[] winchSprites;
	/// <summary>
	/// Degrees of turn per winch sprite within a 45-degree cycle; with 9 sprites, each covers 5
	/// degrees.
	/// </summary>
	private float winchSpriteSpacer;

	private GameController _gc;
	private float _rot;
	/// <summary>
	/// _angle is the touch's angle around the centre this frame and lastAngle is the one from the
	/// frame before; their difference drives the spin.
	/// </summary>
	private float _angle;
	public	float angleVel;
	private float lastAngle;
	private float _lastVel;
	private int _numFingers;
	/// <summary>
	/// False on the first frame of a drag, which only records the angle, so the first touch does
	/// not jerk the wheel.
	/// </summary>
	private bool _touchStart = false;
	private Rigidbody2D _rd;
	private bool _reseting;
	private float _resetDelay;
	private float _resetStartTime;
	/// <summary>
	/// Touches closer than this to the centre do not steer, since the angle around the centre
	/// changes wildly there.
	/// </summary>
	private float _minDist = 0.2f;
	public bool withPlayer;
	private GameObject _player;

	public GameObject AnchorPF;
	private GameObject _anchor;
	public bool isWinch = false;
	public float winchAngle;
	private float _winchSpeed = 80f;

	private bool _isOneWay = false;
	private bool _locked = false;
	private float _autoTurnWait;
	private bool _autoTurn;
	private float _autoSpeed;
	public bool _hasTouchSpikes;
	private bool _spikesExposed;
	private bool _sfxLooping;
	private bool _beenPaused;

	int _dir = 1;

	// Use this for initialization
	void Start () {
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_rd = gameObject.GetComponent<Rigidbody2D>();
		// Kinematic, so physics forces do not turn the wheel; this script sets its rotation.
		_rd.isKinematic = true;
		_reseting = false;
		winchSpriteSpacer = 45.0f/winchSprites.Length;
		if(GameController.bossLevel){
			_locked = true;
		}
		_beenPaused = false;
	}

	public void setUp(Vector3 pos, int spriteIndex){
		_curPos = pos;
		transform.position = _curPos;
		//create the hinge/anchor
		_anchor = Instantiate(AnchorPF);
		gameObject.GetComponent<HingeJoint2D>().connectedBody = _anchor.GetComponent<Rigidbody2D>();
		_sr.sprite = sprites[spriteIndex];
		if(spriteIndex == 7){
			isWinch = true;
		}
	}

	
	// Update is called once per frame
	void Update () {
		if(GameController.isPaused){
			_beenPaused = true;
			return;
		}
		// On the first unpaused frame, restarts the winch loop sound if it was playing before the
		// pause.
		if(_beenPaused){
			_beenPaused = false;
			if(_sfxLooping){
				SoundManager.PlaySFX(SoundManager.SFXTypes.winch_loop, 0.8f, 1f, true);
			}
		}
		if(_autoTurn){
			playerDetection();
			if(_autoTurnWait > 0){
				_autoTurnWait -= Time.deltaTime;
			}else{
				rotateAutoTurn();
			}
		} else {

			playerDetection();

			if(isWinch){
				winchDisplayManager();
			}

			if(withPlayer){
				rotationManager();
				if(_hasTouchSpikes){
					if(_spikesExposed){
						if(!InputHandler.touchDown){
							_spikesExposed = false;
							SoundManager.PlaySFX(SoundManager.SFXTypes.spike_touch_in, 0.5f, Utils.varyPitch());
						}
					}else{
						if(InputHandler.touchDown){
							_spikesExposed = true;
							SoundManager.PlaySFX(SoundManager.SFXTypes.spikes_touch_out, 0.5f, Utils.varyPitch());
						}
					}
				}
			}
		}
	}
	
	public void autoTurnActivate(int dir){
		_autoTurn = true;
		_autoTurnWait = 1;
		_dir = dir;
		_rot = transform.eulerAngles.z;
	}
	
	public void unlockWheel(){
		_locked = false;
	}
	public bool isLocked(){
		return _locked;
	}

	public void resetRotation(){
		_reseting = true;
		_resetStartTime = Time.time;
	}

	private void rotationManager(){
		if(_reseting){
			_resetDelay -= Time.deltaTime;
			if(_resetDelay <= 0){
				Quaternion eulerRot = Quaternion.Euler(0,0,0);
				// The lerp weight grows with the time since the reset began and reaches 1 after 10
				// seconds. The reset ends when the quaternion's z, the sine of half the angle,
				// drops below 0.005, which is about 0.57 degrees.
				transform.rotation = Quaternion.Lerp(transform.rotation, eulerRot, (Time.time - _resetStartTime) * 0.1f);
				//reset stuff when the wheel is back in place
				if(Mathf.Abs(transform.rotation.z) < 0.005f){
					_reseting = false;
					transform.rotation = Quaternion.Euler(0,0,0);
					angleVel = 0;
					_angle = 0;
					_rot = 0;
					_lastVel = 0;
					lastAngle = _angle;
					winchAngle = 0;
					_touchStart = false;
					_gc.resetAvail();
				}
			}
		} else { 
			if(InputHandler.touchDown){		
				float dist = Utils.distance(new Vector3(InputHandler.touchPos.x, 
				                                        InputHandler.touchPos.y, 
				                                        transform.position.z), 
				                            transform.position);
				// A drag far enough from the centre turns the wheel only when the camera is still
				// and the player is known; otherwise the current spin coasts.
				if(dist > _minDist && 
				   !Camera.main.GetComponent<LerpMovement>().isMoving &&
				   _player != null){
					rotateWithInput();
				} else {
					rotateWithVelocity();
				}
			}  else if(isWinch && Mathf.Abs(winchAngle) > 0)  {
				rotateWithWinch();
			} else {
				if(isWinch){
					if(_sfxLooping){
						_sfxLooping = false;
						SoundManager.stopLoopingSFX(SoundManager.SFXTypes.winch_loop);
						SoundManager.PlaySFX(SoundManager.SFXTypes.winch_end, 0.7f, 1f, false, false);
					}
				} else {
					rotateWithVelocity();
				}
			}
		}
	}

	private void rotateWithWinch(){
		angleVel = 0;
		_lastVel = 0;
		lastAngle = _angle;
		if(_touchStart){
			SoundManager.PlaySFX(SoundManager.SFXTypes.winch_loop, 0.8f, 1f, true);
			_sfxLooping = true;
		}
		_touchStart = false;
		float move = _winchSpeed * Time.deltaTime;

		if(_isOneWay){
			// Steps winchAngle toward zero without overshooting: with winchAngle -3 and a move of
			// 4, the move becomes -4 and is clamped to -3.
			if(move > winchAngle){
				move = winchAngle;
			}
		} else {
			if(winchAngle < 0){
				move *= -1;
				if(move < winchAngle){
					move = winchAngle;
				}
			} else {
				if(move > winchAngle){
					move = winchAngle;
				}
			}
		}

		winchAngle -= move;
		// The rotation is set straight to the remaining winch angle, so the wheel turns back to
		// zero as the winch unwinds.
		_rot = winchAngle;
		Quaternion eulerRot = Quaternion.Euler(0,0,_rot);
		transform.rotation = eulerRot;
		_angle = _rot;
		if(_isOneWay){
			if(winchAngle <= 0){
				winchAngle = 0;
			}
		} else {
			if(Mathf.Abs(winchAngle) < 0.02f){
				winchAngle = 0;
			}
		}
	}
	
	private void rotateWithVelocity(){
		// The spin decays by 15% per frame, for example 10, 8.5, 7.2, and stops below 0.1.
		angleVel *= 0.85f;
		lastAngle = _angle;
		_touchStart = false;
		if(Mathf.Abs(angleVel) < 0.1f){
			angleVel = 0;
		} else {
			_rot += angleVel;
			if(_locked && Mathf.Abs(_rot) > 0.3f){
				if(_rot > 0){
					_rot = 0.3f;
				} else {
					_rot = -0.3f;
				}
			}
			Quaternion eulerRot = Quaternion.Euler(0,0,_rot);
			transform.rotation = Quaternion.Lerp(transform.rotation, eulerRot, Time.deltaTime * 10);
		}
	}

	private void rotateWithInput(){
		if(_sfxLooping){
			_sfxLooping = false;
			SoundManager.stopLoopingSFX(SoundManager.SFXTypes.winch_loop);
		}
		_angle = Utils.degrees(new Vector2(transform.position.x, transform.position.y), 
		                       new Vector2(InputHandler.touchPos.x, InputHandler.touchPos.y));
		_lastVel = 0;
		int numFingers = Input.touchCount;
		// With several fingers, the wheel follows the finger whose angle is closest to the last
		// angle, so adding a finger does not make it jump.
		if(numFingers > 1){
			_touchStart = false;
			float touchDiff = _angle - lastAngle;
			if(touchDiff < -180)
			{ touchDiff += 360; }
			else if(touchDiff > 180)
			{ touchDiff -= 360; }
			for(int i=0; i<numFingers; i++)
			{
				Vector3 tapPoint = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
				float newAngle = Utils.degrees(new Vector2(transform.position.x, transform.position.y), 
				                               new Vector2(tapPoint.x, tapPoint.y));
				float newDiff = newAngle - lastAngle;
				if(newDiff < -180)
				{ newDiff += 360; }
				else if(newDiff > 180)
				{ newDiff -= 360; }
				if(Mathf.Abs(newDiff) < Mathf.Abs(touchDiff)){
					_angle = newAngle;
				}
			}
		}
		//check for a finger removing/adding
		if(numFingers == 1 && _numFingers > 1){
			// Dropping from several fingers to one resets the reference angle, which avoids a jump
			// to the remaining finger.
			lastAngle = _angle;
		}
		_numFingers = numFingers;
		float diff = _angle - lastAngle;
		// Shifts lastAngle by 360 when the angle crosses ±180: a last angle of 179 and a new one
		// of -179 give -358, so lastAngle becomes -181 and the delta is 2.
		if(diff < -180)
		{ lastAngle -= 360; }
		else if(diff > 180)
		{ lastAngle += 360; }
		if(InputHandler.touchDuration == 0){
			angleVel = 0;
		} 
		else {
			float delta = _angle - lastAngle;
			// The scrape sound plays only when a drag starts from rest with a change above 2
			// degrees.
			if(angleVel == 0 && Mathf.Abs(delta) > 2){
				playSqueekSFX(Mathf.Abs(delta));
			}
			angleVel = delta;
		}
		if(_touchStart){
			float weight = angleVel * 0.8f + _lastVel * 0.2f;
			_rot += weight;
			_lastVel = weight;
			if(_locked && Mathf.Abs(_rot) > 0.3f){
				if(_rot > 0){
					_rot = 0.3f;
				} else {
					_rot = -0.3f;
				}
			}
			Quaternion eulerRot = Quaternion.Euler(0,0,_rot);
			// Quaternion.Lerp clamps its weight to 1, so once game time passes 0.5 seconds this
			// sets the rotation to _rot outright.
			transform.rotation = Quaternion.Lerp(transform.rotation, eulerRot, Time.time * 2);
			if(isWinch){
				winchAngle += weight;
			}
		} else {
			_touchStart = true;
			_lastVel = 0;
		}
		lastAngle = _angle;
		if(GameController.gameLevel == 1 && Mathf.Abs(_rot) > 50){
			_gc._removeTutorial = true;
		}
	}

	private void winchDisplayManager(){
		float angle = transform.eulerAngles.z;
		if(angle < 0){
			angle += 360;
		}
		// Folds the angle into the 0 to 45 range, 45 excluded, so one sprite cycle repeats eight
		// times per turn.
		while(angle >= 45){
			angle -= 45;
		}
		// With 9 sprites of 5 degrees each, a folded angle of 30 selects index 6; the fold keeps
		// the index below the sprite count.
		int index = Mathf.FloorToInt(angle / winchSpriteSpacer);
		_sr.sprite = winchSprites[index];
	}

	private void playerDetection(){
		if(_player == null){
			_player = _gc.GetPlayer();
		}else{
			float dist = Utils.distance(transform.position, _player.transform.position);
			if(dist < radius){
				if(!withPlayer){
					withPlayer = true;
					// Parenting the player makes it turn with the wheel. The camera targets a
					// point 0.2 below the centre, clamped to the screen.
					_player.transform.parent = gameObject.transform;
					Vector2 camPos = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y-0.2f);
					camPos = _gc.clampCameraToScreen(camPos);
					Camera.main.GetComponent<CameraControl>().setTargetV2(camPos);
				}
			}else{
				if(withPlayer){
					withPlayer = false;
					// Leaving clears the drag velocity and returns the camera to the player;
					// outside boss levels it also plays the room-complete music.
					angleVel = 0;
					_lastVel = 0;
					Camera.main.GetComponent<CameraControl>().followPlayer(_player);
					if(!GameController.bossLevel){
						SoundManager.PlayMusic(SoundManager.SoundMusicTypes.room_complete, 0.4f, 0f, false);
					}
				}
			}
		}
	}
	
	private void rotateAutoTurn(){
		lastAngle = _angle;
		_touchStart = false;
		
		// The speed rises by 10 degrees per second every second up to 40, so it reaches the cap
		// after 4 seconds.
		if(_autoSpeed < 40){
			_autoSpeed += Time.deltaTime * 10;
			if(_autoSpeed > 40){
				_autoSpeed = 40;
			}
		}

		float move = _autoSpeed * Time.deltaTime * _dir;
		_rot += move;
		Quaternion eulerRot = Quaternion.Euler(0,0,_rot);
		transform.rotation = eulerRot;
	}

	public bool isReseting(){
		return _reseting;
	}


	private void playSqueekSFX(float vel){
		// Pitch is 0.8 plus 0.01 per degree above 5: a change of 15 gives 0.9, and a change of 3
		// gives 0.78.
		float pitch = vel - 5;
		pitch *= 0.01f;
		pitch += 0.8f;

		int r = Utils.randomDistribution(1,3,1);
		int t = Utils.randomDistribution(1,3,1);
		if(r == 1){
			SoundManager.PlaySFX(SoundManager.SFXTypes.metal_scrape_a1, 0.1f, pitch, false, false);
		}else if(r == 2){
			
			SoundManager.PlaySFX(SoundManager.SFXTypes.metal_scrape_a2, 0.1f, pitch, false, false);
		}else{
			
			SoundManager.PlaySFX(SoundManager.SFXTypes.metal_scrape_a3, 0.1f, pitch, false, false);
		}

		if(t == 1){
			SoundManager.PlaySFX(SoundManager.SFXTypes.metal_scrape_b1, 0.1f, pitch, false, false);
		}else if(t == 2){
			SoundManager.PlaySFX(SoundManager.SFXTypes.metal_scrape_b2, 0.1f, pitch, false, false);
		}else{
			SoundManager.PlaySFX(SoundManager.SFXTypes.metal_scrape_b3, 0.1f, pitch, false, false);
		}
	}
}
