/*
 * Reports this checkpoint to the game controller the first time the player comes within 0.16 units
 * of it, and draws a cyan debug box around it each frame. Start nudges it 0.04 right and down, so
 * (1, 1) becomes (1.04, 0.96).
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    private GameController _gc;
    private GameObject _player;

    public bool alreadyLocated;

    // Use this for initialization
    void Start ()
	{
        var gcObj = GameObject.FindWithTag ("GameController");
        _gc = gcObj.GetComponent <GameController> ();
        var position = transform.position;
        position.x += 0.04f;
        position.y -= 0.04f;

        transform.position = position;
	}

    // Update is called once per frame
	void Update ()
    {
        // The player is looked up lazily, and the frame that finds it skips the check.
        if (_player == null)
        {
            _player = _gc.GetPlayer ();
            return;
        }

        // A 0.2-unit square at z 10, drawn only for debugging.
        var topleft = new Vector3 (transform.position.x - 0.1f, transform.position.y + 0.1f, 10);
        var topright = new Vector3 (transform.position.x + 0.1f, transform.position.y + 0.1f, 10);
        var bottomright = new Vector3 (transform.position.x + 0.1f, transform.position.y - 0.1f, 10);
        var bottomleft = new Vector3 (transform.position.x - 0.1f, transform.position.y - 0.1f, 10);

        // draw a debug box
        Debug.DrawLine (topleft, topright, Color.cyan);
        Debug.DrawLine (topright, bottomright, Color.cyan);
        Debug.DrawLine (bottomright, bottomleft, Color.cyan);
        Debug.DrawLine (bottomleft, topleft, Color.cyan);

        // detect the player coming near it
        if (playerDetected () && !alreadyLocated)
        {
            // Because alreadyLocated is public, a checkpoint preset to true never reports itself.
            alreadyLocated = true;
            _gc.SetCheckpoint (gameObject.transform);
        }
	}

    private bool playerDetected ()
    {
        var dist = Utils.distance (_player.transform.position, transform.position);
        if (dist < 0.16f)
            return true;
        return false;
    }
}
