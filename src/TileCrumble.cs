/*
 * Runs a crumbling tile. The first trigger plays a crumble sound and starts a frame animation at
 * 10 frames a second; after the last frame the sprite is hidden, the collider is disabled and
 * particles of the chosen set are spawned. setSpriteSet should run before setUp, since setUp shows
 * the current frame from the chosen array. resetTile restores the tile only while its parent wheel
 * carries the player.
 */
using UnityEngine;

public class TileCrumble : BasicObject
{
	public Sprite[] sprites;

	public Sprite[] spriteSetA;
	public Sprite[] spriteSetB;
	public Sprite[] spriteSetC;

	private float _halfWidth;
	private float _halfHeight;

	private int _ftd;
	private int fps = 10;
	private bool _triggered;
	private float _fGap;
	private float _t;

	private string _type = "norm";

	private Generator _gen;

	// Use this for initialization
	void Start () {
		_fGap = 1.0f / fps;
		_t = _fGap;
		_gen = GameObject.FindWithTag ("GameController").GetComponent<Generator> ();
	}

	/// <summary>
	/// Unknown types keep the current sprites but are still stored as _type, which is passed on for
	/// the particles.
	/// </summary>
	public void setSpriteSet(string setType) {
		_type = setType;
		if (setType == "a") {
			sprites = spriteSetA;
		} else if(setType == "b") {
			sprites = spriteSetB;
		} else if(setType == "c") {
			sprites = spriteSetC;
		} else {

		}
	}

	public void resetTile() {
		if(!transform.parent.gameObject.GetComponent<WheelControl> ().withPlayer) {
			return; 
		}

		_t = _fGap;
		_sr.enabled = true;
		_triggered = false;
		_ftd = 0;
		_sr.sprite = sprites [_ftd];
		this.gameObject.GetComponent<DynamicColliderBox> ().reEnable ();
	}

	void Update() {
		if (!_sr.enabled) {
			return;
		}
		if (_triggered) {
			animate ();
		}
	}

	public override void trigger() {
		if (!_triggered) {
			if (Utils.randomPosOrNeg () > 0) {
				SoundManager.PlaySFX (SoundManager.SFXTypes.crumble_1, 0.3f, Utils.varyPitch(), false, false);
			} else {
				SoundManager.PlaySFX (SoundManager.SFXTypes.crumble_2, 0.3f, Utils.varyPitch(), false, false);
			}
		}
		_triggered = true;
	}

	private void animate () {
		bool changeFrames = false;
		_t -= Time.deltaTime;
		// Catches up on long frames: with _t at 0.1 and a 0.25 second frame, _t goes to -0.15,
		// then -0.05, then 0.05, advancing two frames.
		while(_t < 0) {
			_t += _fGap;
			_ftd++;
			changeFrames = true;
		}
		// Past the last frame the index wraps to 0 and the sprite is disabled, which makes Update
		// stop animating.
		if (_ftd >= sprites.Length) {
			_ftd = 0;
			_sr.enabled = false;
			this.gameObject.GetComponent<DynamicColliderBox> ().disable ();
			//particles
			_gen.createParticles(_type, this.transform.position, this.transform.eulerAngles.z, this.transform.parent);
		}

		if (changeFrames) {
			_sr.sprite = sprites [_ftd];
		}
	}

	//tile info
	public void setUp(Vector3 pos, float angle) {
		_curPos = pos;
		transform.position = _curPos;
		_sr.sprite = sprites [_ftd];

		if(angle != 0) {
			transform.rotation = Quaternion.Euler (0f, 0f, angle);
		}

		translateStartPosition ();
	}

	private void translateStartPosition () {

		if (_halfWidth == 0) {
			getSpriteSize ();
		}

		Vector3 newPos = transform.position;
		newPos.x += _halfWidth;
		newPos.y -= _halfHeight;
		transform.position = newPos;
	}

	private void getSpriteSize () {
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
		_halfWidth = width * 0.5f;
		_halfHeight = height * 0.5f;
	}

}
