/*
 * Moves a bubble that slows sideways and floats upward. At the waterline it spawns the generator's
 * pop animation there and destroys itself.
 */
using UnityEngine;

public class BubbleControl : BasicObject
{
    // components
    private GameController _gc;
    private Generator _gen;

    private Vector2 _vels;
    private float _floatForce = 0.6f;
    private float _friction = 0.99f;

    // Use this for initialization
    void Start () 
	{
        var gcObj = GameObject.FindWithTag ("GameController");
        _gc = gcObj.GetComponent <GameController> ();
        _gen = gcObj.GetComponent <Generator> ();
	}

    // Update is called once per frame
    void Update () 
	{
        // Each frame keeps 99% of the sideways speed, and the rising speed grows by 0.6 per second
        // until it passes 0.8.
        _vels.x *= _friction;

        if (_vels.y < 0.8f)
            _vels.y += _floatForce * Time.deltaTime;

        _curPos.x += _vels.x * Time.deltaTime;
        _curPos.y += _vels.y * Time.deltaTime;

        if (_curPos.y > _gc.waterline)
        {
            var pos = transform.position;
            pos.y = _gc.waterline;
            _gen.createBubblePopAnim (pos);
            Destroy (this.gameObject);
        }
        else
            transform.position = _curPos;
	}

    public void setUp (Vector3 pos, Vector2 vels)
    {
        _curPos = pos;
        transform.position = _curPos;
        // Taking 0.3 off the rising speed makes a fresh bubble start slower, or even sinking.
        vels.y -= 0.3f;
        _vels = vels;
    }
}
