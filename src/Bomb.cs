/*
 * Places a bomb with its sprite's top-left corner at the given start point and adds an unrotated
 * background sprite behind it. Each frame it ties itself to a nearby wheel from the generator's
 * list. A bomb that drifts off its wheel is flagged as in a tunnel, and touching any wheel after
 * that blows it up. Blowing up destroys a spawner's bomb and asks the spawner for the next one;
 * any other bomb is only deactivated. setUp must run before the first Update, which rotates the
 * background that setUp creates.
 */
using UnityEngine;

public class Bomb : BasicObject
{
    // components
    private GameController _gc;

    public Sprite[] sprites;
    private Rigidbody2D _rb;

    private float _halfWidth;
    private float _halfHeight;
    private GameObject _bgObj;
    private Vector3 _rot = new Vector3 (0,0,0);
    private Vector3 _startPos;
    private Transform _pt; //parent transform
    private Generator _gen;

    private bool _inTunnel;

    private bool _fromSpawner;
    private GameObject _spawner;

	// Use this for initialization
	void Start ()
    {
        var gcObj = GameObject.FindWithTag ("GameController");

        _gc = gcObj.GetComponent <GameController> ();
        _gen = gcObj.GetComponent <Generator> ();
        _rb = gameObject.GetComponent <Rigidbody2D>();
	}

    public void setUp (Vector3 pos, int spriteIndex)
    {
        _sr.sprite = sprites [0];
        _startPos = pos;
        translateStartPosition ();
        _curPos = transform.position;

        createBG ();
    }

    public void setSpawner (GameObject spawner)
    {
        _spawner = spawner;
        _fromSpawner = true;
    }

    private void createBG ()
    {
        _bgObj = new GameObject("bomb_bg");
        var sr = _bgObj.AddComponent <SpriteRenderer>();
        sr.sprite = sprites [1];

        _bgObj.transform.position = gameObject.transform.position;
        _bgObj.transform.parent = gameObject.transform;
        sr.sortingLayerName = _sr.sortingLayerName;
        // One order below the bomb, so the background is drawn behind it; parenting makes it move
        // with the bomb.
        sr.sortingOrder = (_sr.sortingOrder - 1);
    }

    public void reset ()
    {
        // Only bombs whose parent wheel carries the player are reset; this assumes the bomb is
        // parented to an object with a WheelControl.
        if (!transform.parent.gameObject.GetComponent <WheelControl>().withPlayer)
            return;
        gameObject.SetActive(true);
        _rb.isKinematic = true;

        var vel = gameObject.GetComponent <Rigidbody2D>().velocity;
        vel.x = 0;
        vel.y = 0;
        _rb.velocity = vel;

        translateStartPosition ();
        _curPos = transform.position;
        _rb.isKinematic = false;
    }

    private void translateStartPosition ()
    {
        // A zero half width means the sprite has not been measured yet, so it is measured once and
        // then cached.
        if (_halfWidth == 0)
            getSpriteSize ();

        // A start of (1, 2) with a 0.16 by 0.16 sprite gives a centre of (1.08, 1.92).
        var tempPos = _startPos;
        tempPos.x = tempPos.x + _halfWidth;
        tempPos.y = tempPos.y - _halfHeight;

        transform.position = tempPos;
    }

    private void getSpriteSize ()
    {
        width = _sr.sprite.bounds.size.x;
        height = _sr.sprite.bounds.size.y;
        _halfWidth = width * 0.5f;
        _halfHeight = height * 0.5f;
    }

    private void parentWheelManager ()
    {
        if (_pt == null)
        {
            GetWheel ();
            if (_pt != null)
            {
                transform.parent = _pt;
            }
        }
        else
        {
            var dist = Utils.distance (transform.position, _pt.position);

            // The wheel it rides sets the radius, with the same 0.2 margin as for attaching.
            if (dist > _pt.GetComponent <WheelControl>().radius + 0.2f)
            {
                _pt = null;
                _inTunnel = true;
            }
        }
    }

    public void GetWheel ()
    {
        float dist = 0;
        for (int i = 0; i < _gen.wheels.Count; i++)
        {
            var wheel = _gen.wheels[i];
            dist = Utils.distance (transform.position, wheel.transform.position);
            radius = wheel.GetComponent <WheelControl>().radius + 0.2f;

            // Every wheel is checked, and a later match replaces an earlier one; once in a tunnel,
            // the first wheel in reach blows the bomb up instead.
            if (dist <= radius)
            {
                if (_inTunnel)
                {
                    blowUp ();
                    return;
                }
                else
                {
                    _pt = wheel.transform;
                    transform.parent = _pt;
                }
            }
        }
    }

    public void blowUp ()
    {
        _gen.addExplosion (transform.position);

        Camera.main.GetComponent <CameraControl>().shakeCameraExplosion ();
        if (_fromSpawner)
        {
            Destroy (this.gameObject);
            _spawner.GetComponent <BombSpawner>().triggerNextBomb();
        }
        else
            gameObject.SetActive (false);
    }

    // Update is called once per frame
    void Update ()
    {
        parentWheelManager ();
        // The background keeps the bomb's x and y rotation but has z set to zero, so it stays
        // upright while the bomb turns with its wheel.
        _rot = transform.eulerAngles;
        _rot.z = 0;
        _bgObj.transform.eulerAngles = _rot;

        if (_fromSpawner && _gc.GetPlayer() == null)
            blowUp ();
    }
}
