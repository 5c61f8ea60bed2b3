/*
 * Pans the camera to the top through the game controller when an object tagged Player enters this
 * trigger.
 */
using UnityEngine;

public class BossCameraTrigger : MonoBehaviour
{
    private GameController _gc;

    void Start ()
    {
        var gcObj = GameObject.FindWithTag ("GameController");
        _gc = gcObj.GetComponent <GameController>();
    }

    void Update ()
	{

	}

    void OnTriggerEnter2D (Collider2D other)
    {
        if (other.tag == "Player")
        {
            _gc.panCameraToTop ();
        }
    }
}
