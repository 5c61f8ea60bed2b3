/*
 * A door that starts open. When the player enters its trigger, it plays its closing frames once at
 * 15 frames per second. After the last frame its collider stops being a trigger and blocks
 * movement.
 */
using UnityEngine;

public class ExitDoor : BasicObject {

  public Sprite[] sprites;
  private int _index; 
  protected float _fGap;
  protected float _t;
  protected bool _animComplete;
  private bool _isOpen;
  public HatchControl hc;
  protected int fps = 15;

  void Start () {
    _isOpen = true;
    _animComplete = false;
    _sr.sprite = sprites[0];
    _fGap = 1.0f/fps;
    _t = _fGap;
  }
    
  void Update () {

    if (_animComplete) {
      return;
    }

    if (_isOpen) {
      return;
    }

    bool changed = false;
    _t -= Time.deltaTime;
    while (_t < 0) {
      _t += _fGap;
      _index ++;
      changed = true;
    } 
    // When the frames run out, the last sprite stays shown and the collider becomes solid.
    if (_index >= sprites.Length) {
      _animComplete = true;
      changed = false;
      gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
    }
    if (changed) {
      _sr.sprite = sprites[_index];
    }

  }

  void OnTriggerEnter2D (Collider2D other) {
    if (other.tag == "Player") {
      activate();
    }
  }

  private void activate () {
    // _isOpen turns false just after, so the closing sound plays only on the first entry.
    if (_isOpen) {
    
      if (Utils.randomPosOrNeg() > 0) {
		    SoundManager.PlaySFX(SoundManager.SFXTypes.gate_close_1, 0.6f, 1, false, false);
      } else {
		    SoundManager.PlaySFX(SoundManager.SFXTypes.gate_close_2, 0.6f, 1, false, false);
      }
    
    }

    _isOpen = false;
  }
  
}
