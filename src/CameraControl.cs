/*
 * Moves the camera by handing targets to a LerpMovement component added at Start, and overlays
 * short random shakes. The set-target methods differ in speed and in their last move argument, and
 * they only restart movement when the target's x or y changes. Once followPlayer sets an object,
 * Update re-targets it every frame, clamped on boss levels. The shake methods only set a countdown
 * and a flag; Update turns these into offsets.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    private Vector3 _target = new Vector3(0,0,-10);
    public Vector3 pos;
    private Vector3 _startPos;
    private GameObject _targetObject;
    private bool _shakeX;
    private bool _shakeY;
    private Vector3 _shakePos = new Vector3 (0,0,0);
    private bool _shake;
    private bool _bigShake;
    private float _time;
    private LerpMovement _m;

    // Use this for initialization
    void Start ()
    {
        _shake = false;
        _bigShake = false;
        _time = 0;
        _shakeX = false;
        _shakeY = false;

        _target = new Vector3(0,0,-10);
        _shakePos = new Vector3 (0,0,0);


        pos = transform.position;
        pos.z = -10;
        transform.position = pos;

        _startPos = pos;
        transform.position = pos;
        addMovementComponent ();
    }

    private void addMovementComponent ()
    {
        if (_m != null)
            return;
        _m = gameObject.AddComponent <LerpMovement>();
    }

    public void holdCameraPos (float howLongFor)
    {
        // Passes the hold time to the LerpMovement component's pauseMovement.
        _m.pauseMovement (howLongFor);
    }

    public void setTarget (Vector3 v3, float speed = 6)
    {
        // Unlike the Vector2 setters, this one keeps any followed object, whose position then
        // replaces the target on the next Update.
        if (v3.x != _target.x || v3.y != _target.y)
        {
            _target = v3;

            _m.move (transform.position, _target, true, speed, 0.01f);
        }
    }

    public void setTargetV2 (Vector2 v2)
    {
        if (v2.x != _target.x || v2.y != _target.y)
        {
            if (_targetObject != null)
            {
                _targetObject = null;
            }

            _target = new Vector3 (v2.x, v2.y, -10);
            _m.move (transform.position, _target, true, 6, 0.01f);
        }
    }

    public void setTargetButtonPos (Vector2 v2, float speed)
    {
        // This can run before Start, so the movement component is added here if it is missing.
        if (_m == null)
            addMovementComponent ();

        if (v2.x != _target.x || v2.y != _target.y)
        {
            if (_targetObject != null)
                _targetObject = null;

            _target = new Vector3 (v2.x, v2.y, -10);
            _m.move (transform.position, _target, true, speed, 0.001f);
        }
    }

    public void abortMovement ()
    {
        _m.isMoving = false;
    }

    public void setBossTopWheelPos (Vector2 v2)
    {
        if (v2.x != _target.x || v2.y != _target.y)
        {
            if (_targetObject != null)
                _targetObject = null;

            _target = new Vector3 (v2.x, v2.y, -10);
            _m.move (transform.position, _target, true, 1.5f, 0.01f);
        }
    }

    public void followPlayer (GameObject player)
    {
        _targetObject = player;
    }

    public void shakeCamera ()
    {
        _time = 0.2f;
        _shake = true;
    }

    public void shakeCameraBig ()
    {
        _time = 0.4f;
        _bigShake = true;
    }

    public void shakeCameraExplosion ()
    {
        _time = 0.6f;
        _bigShake = true;
    }

    public void shakeX ()
    {
        _time = 0.2f;
        _shakeX = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (_targetObject != null)
        {
            _target = new Vector3 (_targetObject.transform.position.x,
                _targetObject.transform.position.y, -10);

            if (GameController.bossLevel)
            {
                // Before the boss is beaten, x goes no further right than -0.2; afterwards the
                // camera follows only sideways and holds its current y. In both cases x stays at
                // or above -1.6.
                if (!GameController.bossComplete)
                {
                    if (_target.x > -0.2f)
                        _target.x = -0.2f;
                }
                else
                    _target.y = transform.position.y;
                if (_target.x < -1.6f)
                    _target.x = -1.6f;
            }

            _m.move (transform.position, _target, true, 12, 0.01f);
        }

        bool toSetPos = false;

        if (GameController.isPaused)
        {
            // With _time at zero, any active shake ends on this same frame, because its countdown
            // drops below zero.
            _shakePos = new Vector3 (0,0,0);
            _time = 0;
            toSetPos = true;
        }

        var randMod = 0;

        // A normal shake takes precedence over an x shake, which takes precedence over a big or
        // explosion shake.
        if (_shake)
        {
            // Range with int arguments yields -1, 0 or 1; the offset shrinks with the countdown,
            // so an explosion shake starting at 0.6 begins at 0.06 units.
            randMod = Random.Range (-1, 2);
            var shakeAmount = _time * 0.1f;
            _shakePos.y = randMod * shakeAmount;

            // Only one axis moves per frame: x is rolled only when the y roll came out zero.
            if (_shakePos.y == 0)
            {
                randMod = Random.Range (-1, 2);
                _shakePos.x = randMod * shakeAmount;
            }
            else
                _shakePos.x = 0;

            toSetPos = true;
            _time -= Time.deltaTime;
            if (_time <= 0)
            {
                _time = 0;
                _shake = false;
                _shakePos = new Vector3 (0,0,0);
            }
        }
        else if (_shakeX)
        {
            randMod = Random.Range (-1, 2);
            var xAmount = 0.01f;
            _shakePos.x = randMod * xAmount;
            toSetPos = true;
            _time -= Time.deltaTime;
            if (_time <= 0)
            {
                _time = 0;
                _shakeX = false;
            }
        }
        else if (_bigShake)
        {
            randMod = Random.Range (-1, 2);
            var shakeAmount = _time * 0.1f;
            _shakePos.y = randMod * shakeAmount;

            if (_shakePos.y == 0)
            {
                randMod = Random.Range (-1, 2);
                _shakePos.x = randMod * shakeAmount;
            }
            else
                _shakePos.x = 0;

            toSetPos = true;
            _time -= Time.deltaTime;
            if (_time <= 0)
            {
                _time = 0;
                _bigShake = false;
                _shakePos = new Vector3 (0,0,0);
            }
        }
        else
        {
            _shakePos = new Vector3 (0,0,-10);
            // The resting position is refreshed only on frames with no shake and no pause; during
            // a shake, the camera is placed at that stored position plus the offset.
            if (!toSetPos)
                pos = transform.position;
        }



        if (toSetPos)
        {
            var tempPos = pos;
            tempPos.x += _shakePos.x;
            tempPos.y += _shakePos.y;
            transform.position = tempPos;
        }
    }

    private void zoomOut (float levelWidth)
    {

    }
}
