/*
 * A pickup that loops its normal sprite frames at 15 frames per second until an object tagged
 * "Player" enters its trigger. It then plays its collected frames once and destroys itself. setUp
 * places it, restores the normal frames and shifts it by half its sprite size. It destroys itself
 * at once if AdsManager reports that ads are removed. Update advances the animation and keeps the
 * z rotation at zero.
 */
using UnityEngine;

public class Collectable : BasicObject {

  private GameController _gc;
  private float _halfWidth;
  private float _halfHeight;
  public Sprite[] normSprites;
  public Sprite[] collectedSprites;
  private Sprite[] _curSprites;
  protected int _index; 
  protected float _fGap;
  protected float _t;
  private State _state = State.NORM;
  private int fps = 15;

  void Start () {
    _gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
    _index = 0;
    // One frame lasts 1/15 s, about 0.0667 s; _t counts down the time left in the current frame.
    _fGap = (1.0f/fps);
    _t = _fGap;
  }

  public void setUp (Vector3 pos) {
    _curPos = pos;
    transform.position = _curPos;

    _state = State.NORM;
    _curSprites = normSprites;

    translateStartPosition();

    if (AdsManager.instance.AreAdsRemoved()) {
      Destroy(gameObject);
    }
  }

  protected void translateStartPosition () {
    // The half size is measured once and cached, so later setUp calls reuse it.
    if (_halfWidth == 0) {
      getSpriteSize();
    }
    var newPos = transform.position;
    newPos.x += _halfWidth;
    newPos.y -= _halfHeight;
    transform.position = newPos;
  }

  protected void getSpriteSize () {
    width = _sr.sprite.bounds.size.x;
    height = _sr.sprite.bounds.size.y;
    _halfWidth = width*0.5f;
    _halfHeight = height*0.5f;
  }

  public enum State : int {
    NORM,
    COLLECTED
  }

  private void setState(State newState) {

    if (_state == newState) {
      return;
    }

    _state = newState;
    _index = 0;
    // With _t at zero, the next frameDisplay call goes below zero and moves past frame 0 at once.
    _t = 0;

    switch (newState) {
      case State.NORM:
        _curSprites = normSprites;
        break;
      case State.COLLECTED:
        _curSprites = collectedSprites;
        _sr.sortingLayerName = "Anim";
        break;
    }
    _sr.sprite = _curSprites[_index];
  }

  private void frameDisplay () {
    if (_curSprites == null) {
      return;
    }

    bool changed = false;
    _t -= Time.deltaTime;
    // A long frame may step several frames: with _t 0.0667 and deltaTime 0.15, _t goes to -0.083,
    // then -0.017, then 0.05, so _index goes up by 2.
    while (_t < 0) {
      _t += _fGap;
      _index ++;
      changed = true;
    }
    // Running past the last frame wraps the normal loop back to 0, but ends a collected pickup.
    if (changed && _index >= _curSprites.Length) {
      _index = 0;
      if ( _state == State.COLLECTED) {
        Destroy(gameObject);
      }
    } 
    if (changed) {
      _sr.sprite = _curSprites[_index];
    }
  }

  void OnTriggerEnter2D (Collider2D other) {
    if (other.tag == "Player") {
        if (_state == State.NORM) {
          setState(State.COLLECTED);
        }
    }
  }

  void Update () {
    frameDisplay();

    Vector3 angles = transform.eulerAngles;
    angles.z = 0;
    transform.eulerAngles = angles;

  }
}
