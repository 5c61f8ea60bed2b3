/*
 * Drives the character's face as a state machine over sprite arrays played at 15 fps. setState
 * picks an array and its playback mode (loop, one-shot or hold on the last frame) and may play a
 * voice clip. displayAnim advances frames and flags completion, and stateManager turns a finished
 * clip into the next state, usually NORM. Re-entering NORM picks a random idle clip, or a LOOK or
 * YAWN fidget once over 6 seconds have built up. _state is static, so all instances share it.
 */
using UnityEngine;

public class GirlFace : MonoBehaviour {

	private static State _state = State.NORM;
	private SpriteRenderer _sr;

	public Sprite[] normAnim;
	public Sprite[] normIdleDownAnim;
	public Sprite[] normIdleLeftAnim;
	public Sprite[] normIdleRightAnim;
	public Sprite[] normIdleCWAnim;
	public Sprite[] normIdleUpAnim;

	public Sprite[] tuckInAnim;
	public Sprite[] tuckOutAnim;
	public Sprite[] ouchAnim;
	public Sprite[] ouchMiniAnim;
	public Sprite[] blinkAnim;
	public Sprite[] yawnAnim;
	public Sprite[] shoutAnim;
	public Sprite[] shakeAnim;
	public Sprite[] lookAnim;

	private Sprite[] _curSprites;



	private bool _oneShot;
	private bool _holdFinalFrame;

	private int _index;
	private int fps = 15;
	private float _fGap;
	private float _t;

	private bool _animComplete;

	private float _timeSinceChange;


	// Use this for initialization
	void Awake () {
		_sr = gameObject.GetComponent<SpriteRenderer>();
		_state = State.NORM;
		_curSprites = normAnim;
	}

	void Start (){
		_index = 0;
		_fGap = 1f / fps;
		_t = _fGap;

		_animComplete = false;

		_timeSinceChange = 0f;
	}

	public void setState( State newState ){
		// NORM is let through when repeated so each finished idle clip can pick a new one; any
		// other repeat is ignored so a running clip is not restarted.
		if( _state == newState && newState != State.NORM ){
			return;
		}

		int idleNum = 0;

		// Mode flags are cleared on every accepted call; a state with no branch below, such as
		// SHOUT, keeps the current sprites and loops them.
		_holdFinalFrame = false;

		_oneShot = false;
		_animComplete = false;
		
		if( newState != State.NORM ){
			// Only non-NORM changes reset the idle timer, so NORM leaves it running until a fidget
			// comes due.
			_timeSinceChange  = 0f;
		}

		if( newState == State.TUCKOUT ){
			_oneShot = true;
			_curSprites = tuckOutAnim;
			// Reverses the index so a tuck-out started mid tuck-in begins at the mirrored frame, or at
			// frame 0 when the tuck-in has gone further than the tuck-out's length.
			_index = Mathf.Max(0, _curSprites.Length - _index);


			playBoySFX( newState );

		}
		else if( newState == State.TUCKIN ){
			// Held rather than one-shot: stateManager has no TUCKIN case, so the last frame stays
			// until another setState call.
			_holdFinalFrame = true;
			_curSprites = tuckInAnim;
			_index = 0;



		}
		else if( newState == State.NORM ){
			// figit sets the new state itself, so this returns before _state is overwritten with
			// NORM.
			if( _timeSinceChange > 6f ){
				if( PlayerControl.getState() != PlayerControl.State.ROLL ){
					figit();
					return;

				}

				else {
					// While rolling, the timer restarts and no new clip is chosen, so the current
					// sprites loop.
					_timeSinceChange = 0f;
				}

			}
			else {
				// Values below 10 select one of five idle looks in pairs; anything else plays a
				// blink.
				idleNum = Utils.randomDistribution(0, 12);

				if( idleNum < 2 ){
					_curSprites = normIdleDownAnim;
				}
				else if( idleNum < 4 ){
					_curSprites = normIdleLeftAnim;
				}
				else if( idleNum < 6 ){
					_curSprites = normIdleRightAnim;
				}
				else if( idleNum < 8 ){
					_curSprites = normIdleCWAnim;
				}
				else if( idleNum < 10 ){
					_curSprites = normIdleUpAnim;
				}
				else {
					_curSprites = blinkAnim;
				}

				_oneShot = true;
				_index = 0;
			}




		}

		else if( newState == State.SHAKE ){
			_oneShot = true;
			_curSprites = shakeAnim;
			_index = 0;



		}
		else if( newState == State.YAWN ){
			_oneShot = true;
			_curSprites = yawnAnim;
			_index = 0;



		}
		else if( newState == State.OUCH ){
			_oneShot = true;
			_curSprites = ouchAnim;
			_index = 0;


			playBoySFX( newState );

		}
		else if( newState == State.OUCH_MINI ){
			_oneShot = true;
			_curSprites = ouchMiniAnim;
			_index = 0;



		}
		else if( newState == State.LOOK ){
			_oneShot = true;
			_curSprites = lookAnim;
			_index = 0;



		}
		_state = newState;
	}


	public State getState(){
		return _state;
	}

	// Update is called once per frame
	void Update () {
		stateManager();
		displayAnim();
	}




	private void stateManager(){
		// Completion is checked before displayAnim runs, so a clip's end is acted on in the next
		// Update.
		if( _animComplete ){
			if( _state == State.TUCKOUT ){
				// Values above 2 follow a tuck-out with a shake; others return straight to NORM.
				if( Utils.randomDistribution(0, 4) > 2 ){
					setState( State.SHAKE );
				}
				else {
					setState( State.NORM );
				}

			}
			else if( _state == State.NORM ){
				setState( State.NORM );
			}
			else if( _state == State.YAWN ){
				setState( State.NORM );
			}
			else if( _state == State.SHAKE ){
				setState( State.NORM );
			}
			else if( _state == State.OUCH ){
				setState( State.NORM );
			}
			else if( _state == State.OUCH_MINI ){
				setState( State.NORM );
			}
			else if( _state == State.LOOK ){
				setState( State.NORM );
			}
		}
		else {
			_timeSinceChange += Time.deltaTime;
		}
	}


	/// <summary>
	/// setState plays no sound for LOOK or YAWN, so the voice clip is played here after it.
	/// </summary>
	private void figit(){
		if( Utils.randomDistribution(0, 10) > 5 ){
			setState( State.LOOK );
			playBoySFX( State.LOOK );
		}
		else {
			setState( State.YAWN );
			playBoySFX( State.YAWN );
		}
	}

	private void displayAnim(){
		
		bool dispFrame = false;
		
		_t -=  Time.deltaTime;
		// _t is not reset by setState, so a new clip keeps the old timing phase; a long frame can
		// skip several sprites.
		while( _t < 0f){
			_t += _fGap;
			_index++;
			dispFrame = true;
		}
		if( _index >= _curSprites.Length){
			// One-shot and held clips clamp to their last index and flag completion; looping clips
			// wrap to frame 0.
			if( _oneShot || _holdFinalFrame ){
				_animComplete = true;
				_index = _curSprites.Length - 1;
				dispFrame = false;

			}
			else {
				_index = 0;
			}
			
		}

		if( dispFrame ){
			_sr.sprite = _curSprites[_index];

			// The shake sound is tied to sprite 5, so it plays each time that frame is drawn.
			if( _state == State.SHAKE && _index == 5 ){
				playBoySFX( State.SHAKE );
			}
		}
	}

	private void playBoySFX( State s ){
		int randNum = 0;

		if( s == State.TUCKOUT ){
			randNum = Utils.randomDistribution( 0, 3 );
			// Any value other than 0, 1 or 2 plays the fourth get-up clip.
			if( randNum == 0 ){
				SoundManager.PlaySFX( SoundManager.SFXTypes.boy_get_up_1, .4f, Utils.varyPitch(), false, false );
			}
			else if( randNum  == 1){
				SoundManager.PlaySFX( SoundManager.SFXTypes.boy_get_up_2, 1.1f, Utils.varyPitch(), false, false );
			}
			else if (randNum == 2 ){
				SoundManager.PlaySFX( SoundManager.SFXTypes.boy_get_up_3, .7f, Utils.varyPitch(), false, false );

			}
			else {
				SoundManager.PlaySFX( SoundManager.SFXTypes.boy_get_up_4, 1.2f, Utils.varyPitch(), false, false );
			}
		}
		else if( s == State.OUCH ){
			randNum = Utils.randomDistribution( 0, 4 );
			// Values other than 0 and 1 play no impact sound.
			if( randNum == 0 ){
				SoundManager.PlaySFX( SoundManager.SFXTypes.boy_impact_1, .7f, Utils.varyPitch(), false, false );
			}
			else if( randNum == 1 ){
				SoundManager.PlaySFX( SoundManager.SFXTypes.boy_impact_2, 1f, Utils.varyPitch(), false, false );
			}
		}
		else if( s == State.YAWN ){
			randNum = Utils.randomDistribution( 0, 1 );
			if( randNum == 0 ){
				SoundManager.PlaySFX( SoundManager.SFXTypes.boy_yawn_1, .4f, Utils.varyPitch(), false, false );
			}
			else {
				SoundManager.PlaySFX( SoundManager.SFXTypes.boy_yawn_2, .4f, Utils.varyPitch(), false, false );
			}
		}
		else if( s == State.LOOK ){
			randNum = Utils.randomDistribution( 0, 1 );
			if( randNum == 0 ){
				SoundManager.PlaySFX( SoundManager.SFXTypes.boy_thinking_1, .2f, Utils.varyPitch(), false, false );
			}
			else {
				SoundManager.PlaySFX( SoundManager.SFXTypes.boy_thinking_2, .2f, Utils.varyPitch(), false, false );
			}
		}
		else if( s == State.SHAKE ){
			if( Utils.randomPosOrNeg() > 0 ){
				SoundManager.PlaySFX( SoundManager.SFXTypes.boy_shake_1, .8f, Utils.varyPitch(), false, false );
			}
			else {
				SoundManager.PlaySFX( SoundManager.SFXTypes.boy_exhale_1, 1f, Utils.varyPitch(), false, false );
			
			}
			
		}
	} 





	public enum State {

		NORM,
		OUCH,
		OUCH_MINI,
		YAWN,
		TUCKIN,
		TUCKOUT,
		SHOUT,
		SHAKE,
		LOOK
	};

}
