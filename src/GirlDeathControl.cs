/*
 * Plays the player's death sequence, a 15 fps sprite animation with a spin and a move to a target
 * point, then resets the tiles, adds a new player and destroys itself. setUp must be called right
 * after spawning, because Update relies on the GameController, wheel and LerpMovement it fetches.
 * The finish check waits for the animation, the wheel reset and the move all to end.
 */
using UnityEngine;

public class GirlDeathControl : MonoBehaviour {

	private GameController _gc;



	public Sprite[] sprites;
	public bool oneShot;

	protected int _index;
	protected float _fGap;
	protected float _t;
	protected SpriteRenderer _sr;
	private bool animComplete;
	protected int fps = 15;
	private int _numFrames;
	private Vector3 _targetPos;
	private LerpMovement _lm;


	private WheelControl _wc;


	private float _spinVel;

	private float _rot;

	/// <summary>
	/// True from setUp until this object destroys itself, so other code can tell a death is
	/// playing.
	/// </summary>
	public static bool exists;

	// Use this for initialization
	void Awake (){
		_sr = GetComponent<SpriteRenderer>();
		_index = 0;
		_fGap = 1f / fps;
		_t = _fGap;
	}

	public void setUp (Transform t, Vector3 endPos, WheelControl wc){

		exists = true;

		_targetPos = endPos;

		gameObject.transform.position = t.position;
		gameObject.transform.rotation = t.rotation;
		_lm = gameObject.GetComponent<LerpMovement>();

		_wc = wc;
		
		_numFrames = sprites.Length;
		
		// The spin starts from the angle the player had.
		_rot = t.rotation.eulerAngles.z;

		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		SoundManager.PlaySFX( SoundManager.SFXTypes.die, 1f, 1f, false, false );

	}

	void Update(){
		
		frameDisplay ();

		

		if( _gc.state == _gc.GAME_OVER ){
			return;
		}


		if( !_gc.startGameFlag ){
			rotationManager();
			moveManager();
		}


		if( animComplete && !_wc.isReseting() && !_lm.isMoving && _gc.startGameFlag ){
			
			// When the skip menu is shown this returns without destroying, so the same check runs
			// again next frame.
			if( _gc.canAddSkipMenu() ) {
				if( GameServices.IsVideoAdAvailable() ){
					Debug.Log( "Pardon me but would you like to skip this level");
					_gc.addSkipMenu();
					return;
				}
				else {
					Debug.Log( "Pardon me but no ad is avail");
					GameController.numDeathsForSkipMenu++;
				}
			}
			_gc.resetTiles();
			_gc.addPlayer();
			SoundManager.PlaySFX( SoundManager.SFXTypes.alive, 1f, 1f, false, false );
			exists = false;
			Destroy( gameObject );
		}
	}



	private void moveManager(){

		if( !_lm.hasMoved ){
			// Starts the move once the animation passes frame 6; hasMoved limits it to one call.
			if( _index > 6f ){
				_lm.move( transform.position, _targetPos, true, 4f, 0.02f );
				_lm.hasMoved = true;
			}
		}
		else if( _index == ( 15 ) ){
			_index++;
			_wc.resetRotation();
			
			SoundManager.PlaySFX( SoundManager.SFXTypes.revive, 1f, 1f, false, false );


		}

	}


	private void frameDisplay(){

		if( _index >= 15 && _gc.state == _gc.GAME_OVER ){
			return;
		}

		bool changeSpriteFlag = false;
		
		_t -=  Time.deltaTime;
		// A long frame can advance several sprite frames at once, keeping playback at 15 fps, but
		// stops on frame 15 until moveManager has reset the wheel.
		while( _t < 0f && _index != 15 ){
			_t += _fGap;
			_index++;
			changeSpriteFlag = true;
		}
		if( _index >= sprites.Length){
			
			animComplete = true;
		}
		else if( changeSpriteFlag ){
			_sr.sprite = sprites[_index];
		}
		
		
		
	}

	private void rotationManager(){
		// _spinVel is added to the angle each Update and grows by 20 per second before frame 6,
		// reaching about 8 at 0.4 s; afterwards it falls at the same rate with no floor, so the
		// spin reverses.
		if( _index < 6f ){
			_spinVel += Time.deltaTime * 20f;
		}
		else {
			_spinVel -= Time.deltaTime * 20f;
		}
		_rot += _spinVel;
		Quaternion newRot = Quaternion.Euler (0, 0, _rot );
		transform.rotation = newRot;
	}
}
