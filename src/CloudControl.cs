/*
 * Drifts a cloud back and forth around its placed position. Velocity builds by 0.02 per second in
 * its direction, capped at 0.05, and the direction flips once the cloud passes 0.02 beyond its
 * start on that side. setUp picks the sprite, centres it and chooses the first direction. Start
 * reads the alternative flag, so setUp must run before Start for the 0.4 alpha to apply.
 */
using UnityEngine;

public class CloudControl : BasicObject
{
    // components
    private GameObject _m;
    private GameController _gc;

    public Sprite[] sprites;

    private float _vel;
    private float _speed = 0.02f;
    private float _maxVel = 1f;
    private Vector2 _dir;
    private Vector3 _startPos;

    private float _levelWidth;
    private float _levelHeight;

    private float _maxDist;

    private bool _alternative;

    // Use this for initialization
    void Start () {
        _m = GameObject.FindWithTag ("GameController");
        _gc = _m.GetComponent <GameController>();
        _levelWidth = _gc.numCols * 0.08f;
        _levelHeight = _gc.numRows * 0.08f;

        _maxDist = Utils.randomDistribution (1,20,1) * 0.01f;
        _maxDist = 0.02f;

        if (_alternative)
            gameObject.GetComponent <AlphaControl>().currentAlpha = 0.4f;
    }

    public void setUp (Vector3 pos, int spriteIndex)
    {
        // Indices above 5 select the alternative look using the same sprites; for example, index 8
        // becomes sprite 2.
        if (spriteIndex > 5)
        {
            _alternative = true;
            spriteIndex -= 6;
        }

        _sr.sprite = sprites [spriteIndex];

        var spriteWidth = _sr.sprite.bounds.size.x;
        var spriteHeight = _sr.sprite.bounds.size.y;
        _curPos = pos;
        _curPos.x += spriteWidth * 0.5f;
        _curPos.y -= spriteHeight * 0.5f;
        transform.position = _curPos;
        _startPos = _curPos;

        scaleX (Utils.randomPosOrNeg ());
        scaleY (Utils.randomPosOrNeg ());

        // Ordinary clouds first head toward x = 0, and alternative ones head away from it.
        if (_curPos.x < 0)
        {
            if (!_alternative)
                _dir.x = 1;
            else
                _dir.x = -1;
        }
        else
        {
            if (!_alternative)
                _dir.x = -1;
            else
                _dir.x = 1;
        }
    }
	
	// Update is called once per frame
	void Update () {

        _curPos = transform.position;

        _vel += _dir.x * _speed * Time.deltaTime;

        if (Mathf.Abs (_vel) > 0.05f)
        {
            if (_vel > 0)
                _vel = 0.05f;
            else
                _vel = -0.05f;
        }

        _curPos.x += _vel * Time.deltaTime;
        transform.position = _curPos;

        if (changeDir ())
            _dir.x *= -1;
	}

    private bool changeDir ()
    {
        // With a start x of 0.5 and a cloud moving left, the flip happens once x is below 0.48;
        // the velocity then takes time to reverse, so the cloud overshoots a little.
        if (_dir.x < 0 && _curPos.x + _maxDist < _startPos.x)
            return true;
        else if (_dir.x > 0 && _curPos.x - _maxDist > _startPos.x)
            return true;

        return false;
    }
}
