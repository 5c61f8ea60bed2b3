/*
 * Lets a tile react to the player by tag, using distance checks in Update and the physics
 * collision and trigger callbacks. Update runs only while the parent wheel carries the player or,
 * when there is no parent wheel, while the tile is on screen; the first such frame is spent
 * finding the player. Deadly tiles and exposed trigger spikes kill the player within reach, and
 * checkpoints register while not yet located. The collision callbacks handle crumbling, deaths,
 * bombs, invincibility and riding OppTurn tiles.
 */
using UnityEngine;

public class TileDetection : MonoBehaviour {

	private WheelControl _wc;
	private GameController _gc;
	private GameObject _player;
	private PlayerControl _pc;

	private float _radius;

	// Use this for initialization
	void Start () {
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController> ();
		// Reach is half the sprite width plus 0.1; for a 0.32 wide sprite that is 0.26.
		_radius = (this.gameObject.GetComponent<SpriteRenderer> ().sprite.bounds.size.x + 0.2f) * 0.5f;

		if (this.transform.parent != null) {
			_wc = transform.parent.gameObject.GetComponent<WheelControl> ();
		}
	}

	void Update() {
		if (_wc != null) {
			if (!_wc.withPlayer) {
				return;
			}
		} else if(!Utils.isOnScreen(this.transform.position)) {
			return;
		}

		if (_player == null) {
			_player = _gc.GetPlayer();
			if (_player != null) {
				_pc = _player.GetComponent<PlayerControl> ();
			}
			return;
		}

		if (this.gameObject.tag == "Deadly") {
			if (playerDetected ()) {
				_gc.playerDied ();
			}
		} else if (this.gameObject.tag == "TriggerSpike") {
			if (this.gameObject.GetComponent<TriggerSpike> ().expose) {
				if (playerDetected ()) {
					_gc.playerDied ();
				}
			}
		} else if (this.gameObject.tag == "Checkpoint") {
			if (playerDetected () && this.gameObject.GetComponent<Checkpoint> ().alreadyLocated == false) {
				_gc.SetCheckpoint (this.gameObject.transform);
			}
		}
	}

	/// <summary>
	/// Invincible players are never detected. Distance is measured centre to centre and must be
	/// strictly less than the reach; if _radius is still zero, a tighter reach with a 0.05 margin
	/// is computed on the spot.
	/// </summary>
	private bool playerDetected() {
		if (_pc != null) {
			if (_pc.invincible) {
				return false;
			}
		}
		float dist = Utils.distance (_player.transform.position, this.transform.position);
		float reach = _radius;
		if (reach == 0) {
			reach = (this.gameObject.GetComponent<SpriteRenderer> ().sprite.bounds.size.x + 0.1f) * 0.5f;
		}
		if (dist < reach) {
			return true;
		}
		return false;
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Player") {
			if (this.gameObject.tag == "Crumble") {
				this.gameObject.GetComponent<TileCrumble> ().trigger ();
			} else if (this.gameObject.tag == "MovingSpikes") {
				_gc.playerDied ();
			} else if (this.gameObject.tag == "Deadly") {
				_gc.playerDied ();
			} else if (this.gameObject.tag == "MakeInvincible") {
				_pc.invincible = true;
			} else if (this.gameObject.tag == "Bomb") {
				_gc.playerDied ();
				this.gameObject.GetComponent<Bomb>().blowUp();
			} else if (this.gameObject.tag == "OppTurn") {
				// Reparenting makes the player move with this tile, and OnCollisionExit2D hands it
				// back to the current wheel.
				coll.transform.parent = this.gameObject.transform;
			}
		} else if (coll.gameObject.tag == "Bomb") {
			if (this.gameObject.tag == "Crumble") {
				this.gameObject.GetComponent<TileCrumble> ().trigger ();
			} else if (this.gameObject.tag == "Deadly" || this.gameObject.tag == "MovingSpikes") {
				coll.gameObject.GetComponent <Bomb> ().blowUp ();
			}
		}
	}

	void OnCollisionStay2D(Collision2D coll) {
		if (coll.gameObject.tag == "Player" && this.gameObject.tag == "TileTrigger") {
			this.gameObject.GetComponent<Tile>().trigger();
		}
	}

	void OnCollisionExit2D(Collision2D coll) {
		if (coll.gameObject.tag == "Player") {
			if (this.gameObject.tag == "MakeInvincible") {
				_pc.invincible = false;
			} else if (this.gameObject.tag == "OppTurn") {
				coll.transform.parent = _gc.getCurrentWheel().transform;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") {
			if (this.gameObject.tag == "Exit") {
				_gc.levelComplete (this.gameObject.transform);
				SoundManager.PlaySFX (SoundManager.SFXTypes.goal, 0.6f, 1.0f, false, false);
			} else if (this.gameObject.tag == "Stomp") {
				_gc.playerDied ();
			}
		} else if (this.gameObject.tag == "Bomb") {
			if (other.gameObject.tag == "Deadly") {
				this.gameObject.GetComponent<Bomb> ().blowUp ();
			} else if (other.gameObject.name == "spikeTouch" && other.gameObject.GetComponent<SpikeTouch>().exposed()) {
				this.gameObject.GetComponent<Bomb> ().blowUp ();
			}
		}
	}
}
