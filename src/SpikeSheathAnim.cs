/*
 * Plays the TileDisplay frames forward while a touch is held and backward after release, at fps
 * frames per second, stopping at the first or last frame.
 */
using UnityEngine;

public class SpikeSheathAnim : MonoBehaviour {

    private TileDisplay _td;

	protected int _index;
	protected float _fGap;
	public int fps = 15;
	protected float _t;

	protected SpriteRenderer _sr;

    private bool _active;

	// Use this for initialization
	void Awake () {
		_sr = GetComponent<SpriteRenderer> ();
		_index = 0;
		// fps is read only here, so changing it later leaves the frame gap unchanged.
		_fGap = 1f / fps;
		_t = _fGap;
	}

    private void Start()
    {
        _td = gameObject.GetComponent<TileDisplay>();
        _sr.sprite = _td.sprites[_index];
    }

    // Update is called once per frame
    void Update () {
        if (InputHandler.touchDown) {
            _active = true;
        } else {
            _active = false;
        }
        frameDisplay ();
	}

    private void frameDisplay () {
        bool change = false;
        _t -= Time.deltaTime;
        // Catches up on long frames. With fps 15 the gap is about 0.067 s, so a 0.15 s frame
        // advances two frames.
        while (_t < 0) {
            _t += _fGap;
            if (_active) {
                _index++;
            } else {
                _index--;
            }
            change = true;
        }

        if (_index >= _td.sprites.Length) {
            _index = _td.sprites.Length - 1;
        } else if (_index < 0) {
            _index = 0;
        }

        if (change) _sr.sprite = _td.sprites[_index];
    }
}
