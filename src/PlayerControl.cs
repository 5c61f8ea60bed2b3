/*
 * Drives the rolling player character. Each frame, Update samples the position and runs
 * stateManager, which switches between ROLL, STANDUP and STAND from the Rigidbody2D's velocities.
 * It then applies buoyancy if the level has water, and manageParts poses the head, face and body
 * children that Start spawns. Impacts, dust and face expressions come from velocity jumps between
 * frames while rolling. The state is static, so it is shared by every instance and readable
 * through getState.
 */
using UnityEngine;


public class PlayerControl : BasicObject {
    private GameController _gc;
    private Rigidbody2D _rd;
    private Generator _gen;

	private WheelControl _wc;

	public enum State {ROLL, STANDUP, STAND};
	private static State _state = State.ROLL;

	public GameObject FacePF;
	public GameObject HeadPF;
	public GameObject BodyPF;

	private GameObject _headBG;
	private GameObject _face;
	private GameObject _body;

	/// <summary>
	/// Seconds spent motionless in ROLL. stateManager resets it on every frame that reaches its
	/// end, so standing needs more than 0.3 s of unbroken stillness.
	/// </summary>
	private float _canStand;

	/// <summary>
	/// Stand-up progress from 0 to 1. manageParts raises it at 5 per second and lowers it at 10 per
	/// second, and STANDUP only becomes STAND once it is exactly 1.
	/// </summary>
	private float _standY;
	
	private bool _inWater;
	public bool invincible;

	private Vector3 _lastPos;
	private Vector2 _lastVel;
	/// <summary>
	/// The prefab's gravity scale, cached so waterMovement can restore it after buoyancy lowers it.
	/// </summary>
	private float _gravityScale;
	private float _laughGap = 5f;
	/// <summary>
	/// Countdown before another gasp on water entry; it only ticks down while out of water.
	/// </summary>
	private float _gaspGap = 3f;

	public enum ContactMaterial {ROCK, WOOD, METAL};
	/// <summary>
	/// Static, so one value serves every player; playMaterialContactSFX picks its sound set from
	/// it.
	/// </summary>
	public static ContactMaterial materialInContact;

	void Start () {
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_rd = gameObject.GetComponent<Rigidbody2D>();
		_gravityScale = _rd.gravityScale;
		_curPos = transform.position;
		_lastPos = _curPos;
		_gen = GameObject.FindWithTag("GameController").GetComponent<Generator>();
		_inWater = false;
		// The player's own sprite is hidden and the spawned head, face and body parts are drawn
		// instead.
		_sr.enabled = false;
		invincible = false;

		_headBG = Instantiate(HeadPF);
		_headBG.transform.parent = gameObject.transform;
		_headBG.GetComponent<GirlPart>().setUp(new Vector3(0,0,0));
		_face = Instantiate(FacePF);
		_face.transform.parent = gameObject.transform;
		_face.GetComponent<GirlPart>().setUp(new Vector3(0,0,0));
		_body = Instantiate(BodyPF);
		_body.transform.parent = gameObject.transform;
		_body.GetComponent<GirlPart>().setUp(new Vector3(0,-0.1f,0));

		// Because _state is static and starts as ROLL, this returns early unless an earlier player
		// left another state.
		setState(State.ROLL);
		getWheelControl();
	}

	/// <summary>
	/// Needs a parent that carries a WheelControl.
	/// </summary>
	public void restartRotation(){
		//on this level!  parent should be wheelparent
		transform.parent.gameObject.GetComponent<WheelControl>().resetRotation();
	}

	public WheelControl GetParentWheelControl(){
		return transform.parent.gameObject.GetComponent<WheelControl>();
	}

	void Update () {
		_curPos = transform.position;
		stateManager();
		if(_gc.hasWater){
			waterMovement();
		}
		manageParts();
		_lastPos = _curPos;
	}

	void getWheelControl(){
		if(transform.parent != null){
			_wc = transform.parent.gameObject.GetComponent<WheelControl>();
		}
	}

	/// <summary>
	/// Picks one of two laughs with varied pitch and blocks further laughs for 5 seconds through
	/// _laughGap.
	/// </summary>
	public void giggle(){
		if(Utils.randomPosOrNeg() > 0){
			SoundManager.PlaySFX(SoundManager.SFXTypes.boy_laugh_1,0.7f,Utils.varyPitch(),false,false);
		}
		else{
			SoundManager.PlaySFX(SoundManager.SFXTypes.boy_laugh_2,0.7f,Utils.varyPitch(),false,false);
		}
		_laughGap = 5f;
	}

	void playMaterialContactSFX(float vol){
		// Each material branch handles i of 1, 2 or 3, and any other value plays nothing. Metal
		// and wood play 0.05 lower in pitch than rock.
		int i = Utils.randomDistribution(1,3,1);

		if(materialInContact == ContactMaterial.ROCK){
			if(i == 1){
				SoundManager.PlaySFX(SoundManager.SFXTypes.impact_rock_1,vol,Utils.varyPitch(),false,true);
			}
			else if (i == 2){
				SoundManager.PlaySFX(SoundManager.SFXTypes.impact_rock_2,vol,Utils.varyPitch(),false,true);
			}
			else if (i == 3){
				SoundManager.PlaySFX(SoundManager.SFXTypes.impact_rock_3,vol,Utils.varyPitch(),false,true);
			}
		}
		else if (materialInContact == ContactMaterial.METAL){
			if(i == 1){
				SoundManager.PlaySFX(SoundManager.SFXTypes.impact_metal_1,vol,Utils.varyPitch() - 0.05f,false,true);
			}
			else if (i == 2){
				SoundManager.PlaySFX(SoundManager.SFXTypes.impact_metal_2,vol,Utils.varyPitch() - 0.05f,false,true);
			}
			else if (i == 3){
				SoundManager.PlaySFX(SoundManager.SFXTypes.impact_metal_3,vol,Utils.varyPitch() - 0.05f,false,true);
			}
		}
		else if (materialInContact == ContactMaterial.WOOD){
			if(i == 1){
				SoundManager.PlaySFX(SoundManager.SFXTypes.impact_wood_1,vol,Utils.varyPitch() - 0.05f,false,true);
			}
			else if (i == 2){
				SoundManager.PlaySFX(SoundManager.SFXTypes.impact_wood_2,vol,Utils.varyPitch() - 0.05f,false,true);
			}
			else if (i == 3){
				SoundManager.PlaySFX(SoundManager.SFXTypes.impact_wood_3,vol,Utils.varyPitch() - 0.05f,false,true);
			}
		}
	}

	void stateManager(){
		float angleVel = _rd.angularVelocity;
		Vector2 veloc = _rd.velocity;
		if(_state == State.ROLL){
			// Laughs only after the gap has run out and while spinning faster than 1000, in
			// Rigidbody2D's degrees per second.
			if(_laughGap > 0){
				_laughGap -= Time.deltaTime;
			}
			else if(Mathf.Abs (angleVel) > 1000){
				giggle();
			}

			//SFX FOR HARD CHANGES IN VELOCITY -- ROCK AND SIMILAR ONLY NOW
			float vx = Utils.roundToDecimalPlace(veloc.x - _lastVel.x,2);
			float vy = Utils.roundToDecimalPlace(veloc.y - _lastVel.y,2);
			if(Mathf.Abs (vx) > 2.5f || Mathf.Abs (vy) > 2.5f){
				_face.GetComponent<GirlFace>().setState(GirlFace.State.OUCH);
				if(_inWater == false){
					Vector3 dustPos = _curPos;
					dustPos.y -= 0.1f; //position is player center, need to get closer to floor

					if(_gc.isRaining){
						_gen.createRainSplash(dustPos);
					}
					else{
						_gen.createLandDustPuff(dustPos, 0, false);
					}
					playMaterialContactSFX(0.6f);
				}
			}
			else if(Mathf.Abs (vx) > 1.5f || Mathf.Abs (vy) > 1.5f){
				_face.GetComponent<GirlFace>().setState(GirlFace.State.OUCH_MINI);
				// The light hit plays its sound even in water, unlike the hard hit.
				playMaterialContactSFX(0.3f);
			}
			_lastVel = veloc;

			// While the parent wheel turns or winches, standing is not considered, and this return
			// also skips the _canStand reset at the end.
			WheelControl wc;
			wc = gameObject.GetComponentInParent<WheelControl>();
			if(wc != null){
				if(wc.angleVel != 0 || wc.winchAngle != 0){
					
				   return;
				}
			}

			// Still means under 5 degrees per second and under 0.1 on each velocity axis. The face
			// test reads the quaternion's z component, so a value near 1 means the face is close
			// to upside down and standing waits.
			if(Mathf.Abs (angleVel) < 5 && Mathf.Abs (veloc.x) < 0.1f && Mathf.Abs (veloc.y) < 0.1f){
				if(Mathf.Abs(_face.transform.rotation.z) < 0.98f){
					if(_canStand > 0.3f){
						setState(State.STANDUP);
					}
					else{
						// Accumulates only out of water, and this return skips the reset below so
						// the count carries into the next frame.
						if(!_inWater) _canStand += Time.deltaTime;
						return;
					}
				}
				
			}
		}
		else if(_state != State.ROLL){
			// Any noticeable motion drops straight back to ROLL.
			if(Mathf.Abs (angleVel) >= 5 || Mathf.Abs (veloc.x) >= 0.1f || Mathf.Abs (veloc.y) >= 0.1f){
				setState(State.ROLL);
				return;
			}
			else if(_wc != null){
				// Also rolls again when the wheel in _wc reports the player aboard and its
				// angleVel exceeds 1.
				if(_wc.withPlayer && Mathf.Abs (_wc.angleVel) > 1f){
					setState(State.ROLL);
					return;
				}
			}
			

			// manageParts runs after this in Update and is what sets _standY to 1, so STAND
			// follows a frame later.
			if(_state == State.STANDUP && _standY == 1){
				setState(State.STAND);
			}
		}
		_canStand = 0f;
	}

	/// <summary>
	/// Calls with the current state do nothing, so face animations only start on a real change.
	/// </summary>
	void setState(State newState){
		if(_state == newState) {
			return;
		}
		_state = newState;

    	if(newState == State.STANDUP) {
			_face.GetComponent<GirlFace>().setState(GirlFace.State.TUCKIN);
    	}
    	else if(newState == State.STAND) {
			_face.GetComponent<GirlFace>().setState(GirlFace.State.TUCKOUT);
			// Refreshes _wc in case the player now sits under a different wheel than at Start.
			getWheelControl();
		}
		else if(newState == State.ROLL) {
			_face.GetComponent<GirlFace>().setState(GirlFace.State.NORM);
		}
	}

	void waterMovement(){
		//right now at least, always applies acceleration as basic object
		//but when in water, slows movement down!
		if(_curPos.y < _gc.waterline){

			//play sounds for first entry
			if(!_inWater){
				Vector3 vel = _rd.velocity;
				//play sound and splash, being careful not to do it repeatedly if the player is bouncing around
				//_ENTRY SPLASH
				if(vel.y < -1.5f){ //hardcoded
					_gen.createWaterSplash(new Vector3(_curPos.x,_gc.waterline,0));

					if(vel.y < -2.5f && _gaspGap <= 0){
						SoundManager.PlaySFX(SoundManager.SFXTypes.boy_gasp_1,0.8f,Utils.varyPitch(),false,true);
						_gaspGap = 2;
					}

					// Volume grows with entry speed. vel.y of -2 gives 0.7, anything below -2.3 is
					// capped at 1, and the -1.5 threshold gives a floor of 0.2.
					float vol = (vel.y*-1) - 1.3f;
					if(vol > 1){
						vol = 1;
					}
					SoundManager.PlaySFX(SoundManager.SFXTypes.splash,vol,Utils.varyPitch(),false,true);
				}

				vel.y *= 0.5f; //hardcoded arbitrary value between Wheel.maxSpeed and current y speed
				_rd.velocity = vel;
			}

			_inWater = true;
			// Below the waterline d is negative, so gravity pushes upward in proportion to depth.
			// With a cached scale of 1, 0.4 below gives -0.2, while 3 below gives -1.5, clamped to
			// -1.
			float d = Utils.roundToDecimalPlace(_curPos.y - _gc.waterline,3);
			d *= 0.5f; //arbitrary factor of water speed?
			if(d < -_gravityScale){
				d = -_gravityScale;
			}
			_rd.gravityScale = d;
		}
		else{
			_inWater = false;
			if(_gaspGap > 0){
				_gaspGap -= Time.deltaTime;
			}
			// Restores the cached gravity only if buoyancy left it lower.
			if(_rd.gravityScale < _gravityScale) _rd.gravityScale = _gravityScale;

		}
	}

	public static State getState(){
    	return _state;
    }

    void manageParts(){
		//Head (child) needs to reset rotation due to being bumped by body
    	_headBG.transform.rotation = Quaternion.identity;

		float adjBodyHeight = 0;

    	if(_state == State.STANDUP || _state == State.STAND) {
			Quaternion toQuat = Quaternion.Euler(0,0,0);
			// Eases toward upright by a fraction of 5 times deltaTime each frame. Parts only lift
			// once the z component is under 0.15, and under 0.005 the rotation snaps to zero.
			transform.rotation = Quaternion.Lerp(transform.rotation,toQuat,Time.deltaTime*5);
			//Head (parent) needs to track to Body (child)
			if(Mathf.Abs (transform.rotation.z) < 0.15f){
				if(_standY < 1){
					_standY += Time.deltaTime*5;
					if(_standY > 1){
						_standY = 1;
					}
					// Head and face lift by at most 0.05 units at full stand.
					adjBodyHeight = _standY*0.05f;
					_headBG.GetComponent<GirlPart>().raiseAndLower(adjBodyHeight);
					_face.GetComponent<GirlPart>().raiseAndLower(adjBodyHeight);
				}
				if(Mathf.Abs (transform.rotation.z) < 0.005f){
					transform.rotation = Quaternion.Euler(0,0,0);
				}
				_body.GetComponent<GirlPart>().raiseAndLower(0.05f);
			}
		}
		else if(_state == State.ROLL && _standY > 0){
			_standY -= Time.deltaTime*10;
			if(_standY < 0){
				_standY = 0;
			}
			adjBodyHeight = _standY*0.05f;
			_headBG.GetComponent<GirlPart>().raiseAndLower(adjBodyHeight);
			_face.GetComponent<GirlPart>().raiseAndLower(adjBodyHeight);
			_body.GetComponent<GirlPart>().raiseAndLower(adjBodyHeight);
		}

		//BODY ROLL ADJUSTMENT
		float bodyAngleVel = Utils.roundToDecimalPlace(_rd.angularVelocity*0.001f,2);
		Quaternion bodyLocal = _body.transform.localRotation;
		if(Mathf.Abs (bodyAngleVel) > 0.075f){
			if(bodyAngleVel > 0){
				bodyAngleVel = 0.075f;
			}
			else{
				bodyAngleVel = -0.075f;
			}
		}
		Quaternion girlQuat = _body.transform.rotation;
		float v = girlQuat.z * girlQuat.w;
		v *= -0.5f;
		bodyLocal.z = v - bodyAngleVel;
		_body.transform.localRotation = bodyLocal;
	}
}
