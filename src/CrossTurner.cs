/*
 * Spins an object around its local z axis at 30 degrees per second, in the direction set by _dir.
 * While the parent's WheelControl reports withPlayer, it plays one of two wood squeaks at random
 * gaps. setUp sets up each child tagged "Part" with a sprite index and moves the object by half
 * the size of its largest part. All updates stop while GameController.isPaused is set.
 */
using UnityEngine;

public class CrossTurner : MonoBehaviour {

  private WheelControl _wc;
  private int _dir = 1;
  private float _angle;
  private float _rotVel = 30;
  private Vector2 _size;
  private float _sfxGap;

  void Start () {
    _wc = transform.parent.gameObject.GetComponent<WheelControl>();
  }

  private void playSqueek () {
    // The next squeak waits 3 seconds plus a fifth of a value drawn from Utils.randomDistribution.
    _sfxGap = 3+Utils.randomDistribution(0,10,1)*0.2f;
    if (Utils.randomPosOrNeg() > 0) {
      SoundManager.PlaySFX(SoundManager.SFXTypes.wood_squeek_1, 0.3f, Utils.varyPitch() - 0.2f, false, true);
    } else {
      SoundManager.PlaySFX(SoundManager.SFXTypes.wood_squeek_2, 0.3f, Utils.varyPitch() - 0.2f, false, true);
    }

  }

  public void setUp (Vector3 pos, int dir, int spriteIndex) {
    _dir = dir;
    _angle = transform.localRotation.eulerAngles.z;
    _size = new Vector2(0,0);
    Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
    foreach (Transform child in allChildren) {
      if (child.gameObject.tag == "Part") {
        child.gameObject.GetComponent<CrossPart>().setUp(spriteIndex);
        var sr = child.gameObject.GetComponent<SpriteRenderer>();
        // Width and height are maxed separately, so they may come from different parts.
        if (sr.bounds.size.x > _size.x) {
          _size.x = sr.bounds.size.x;
        }
        if (sr.bounds.size.y > _size.y) {
          _size.y = sr.bounds.size.y;
        }
      }
    }

    pos.x += _size.x*0.5f;
    pos.y -= _size.y*0.5f;
    transform.position = pos;
  }

  void Update () {
    if (GameController.isPaused) {
      return;
    }
    rotateWithVelocity();
    if (_wc.withPlayer) {
      // _sfxGap starts at zero, so the first squeak plays on the first unpaused update with the
      // player on.
      if (_sfxGap > 0) {
        _sfxGap -= Time.deltaTime;
      } else {
        playSqueek();
      }
    }
  }

  private void rotateWithVelocity() {
		// A _dir of 1 lowers the angle, turning clockwise: over 0.5 s it drops 15 degrees.
		_angle -= _dir*_rotVel * Time.deltaTime;
		transform.localRotation = Quaternion.Euler(0.0f, 0.0f, _angle);
    }

}
