/*
 * Moves a boss down a column of wheel positions taken from the generator in setUp, which must run
 * before Update. The boss loops its idle animation until either claw reports a hit, then plays the
 * hit animation once and falls. During the fall the claws are told to fall, and the boss drops
 * until it is below the next wheel, where it goes idle again. Falling from the last wheel reports
 * the boss level complete, and stepping past that wheel destroys the boss.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossControl : MonoBehaviour
{
    public enum State {IDLE, HIT, FALL};
    private GameController _gc;
    private Generator _gen;
    private SpriteRenderer _sr;
    private int _posIndex;
    private Vector3 _nextPos;
    private BossClaw _leftClaw;
    private BossClaw _rightClaw;

    public Sprite[] idleSprites;
    public Sprite[] hitSprites;
    public Sprite[] fallSprites;

    private Sprite[] _curSprites;
    private int _index;
    private int fps = 10;
    private float _fGap;
    private float _t;
    private List <Transform> _ts = new List <Transform> ();
    private State _state;
    private Vector3 _curPos;
    private float _vy;

    // Use this for initialization
    void Start ()
	{
        _index = 0;
        // At 10 fps, each sprite shows for 0.1 seconds.
        _fGap = 1f / fps;
        _t = _fGap;

	}

    public void setUp (Generator gen, GameController gc, BossClaw leftClaw, BossClaw rightClaw)
    {
        _gen = gen;
        _gc = gc;

        _leftClaw = leftClaw;
        _rightClaw = rightClaw;

        _posIndex = 0;
        _sr = gameObject.GetComponent<SpriteRenderer>();

        // Null entries are skipped, so _posIndex counts only existing wheels.
        for (int i=0; i<_gen.wheels.Count; i++)
        {
            var go = _gen.wheels[i];
            if (go != null)
                _ts.Add (go.transform);
        }

        setNewPos ();

        _curSprites = idleSprites;
        _state = State.IDLE;
    }

    // Update is called once per frame
    void Update ()
    {
        if (GameController.isPaused)
            return;
        stateManager ();
        movementControl ();
        frameDisplay ();
	}

    private void setState (State newState)
    {
        // Repeating the current state does nothing, so the running animation is not restarted.
        if (_state == newState)
            return;

        _state = newState;

        if (newState == State.IDLE)
        {
            _curSprites = idleSprites;
            _index = 0;
        }
        else if (newState == State.HIT)
        {
            _curSprites = hitSprites;
            _index = 0;
        }
        else if (newState == State.FALL)
        {
            _curSprites = fallSprites;
            if (_leftClaw != null)
                _leftClaw.setState (BossClaw.State.FALL);

            if (_rightClaw != null)
                _rightClaw.setState (BossClaw.State.FALL);

            _index = 0;

            // Gives a small upward start; movementControl lowers it by 0.5 per second, so the boss
            // rises briefly before dropping.
            _vy = 0.1f;

            if (_posIndex == (_ts.Count-1))
                _gc.bossLevelComplete ();
        }
    }

    private void stateManager ()
    {
        if (_state == State.IDLE)
        {
            if (_leftClaw._state == BossClaw.State.HIT || _rightClaw._state == BossClaw.State.HIT)
                setState (State.HIT);
        }
    }

    private void frameDisplay ()
    {
        var toSetSprite = false;

        _t -= Time.deltaTime;
        // A long frame can span several intervals; for example, a 0.25 second frame with 0.1
        // second intervals advances the index by two or three.
        while (_t < 0)
        {
            _t += _fGap;
            _index++;
            toSetSprite = true;
        }

        if (_index >= _curSprites.Length)
        {
            // The hit animation plays once and then hands over to the fall, which resets the
            // index; the other animations loop.
            if (_state == State.HIT)
                setState (State.FALL);
            else
                _index = 0;
        }

        if (toSetSprite)
        {
            _sr.sprite = _curSprites[_index];
        }
    }

    private void movementControl ()
    {
        if (_state == State.FALL)
        {
            _curPos = transform.position;
            _vy -= Time.deltaTime * 0.5f;
            _curPos.y = _curPos.y + _vy;

            transform.position = _curPos;

            // Only the y of the next position is compared.
            if (_curPos.y < _nextPos.y)
            {
                setState (State.IDLE);
                _posIndex++;
                setNewPos ();
            }
        }
    }

    private void setNewPos ()
    {
        if (_posIndex >= _ts.Count)
        {
            Destroy (this.gameObject);
            return;
        }

        var temppos = transform.position;
        temppos.x = _ts[_posIndex].position.x;
        temppos.y = _ts[_posIndex].position.y;
        // The boss sits 2.45 units below the wheel it belongs to.
        temppos.y -= 2.45f;
        transform.position = temppos;

        if ((_posIndex + 1) < _ts.Count)
            _nextPos = _ts[_posIndex+1].position;
        else
        {
            // With 50 rows this gives 50 * 0.08 * -0.5 - 2.5 = -4.5.
            _nextPos.y = (_gc.numRows * 0.08f) * -0.5f;
            _nextPos.y -= 2.5f;
        }
    }
}
