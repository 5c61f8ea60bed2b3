/*
 * Places a chosen sprite and turns it opposite to its parent.
 */
using UnityEngine;

public class OppRotatingPlatform : MonoBehaviour {

	public Sprite[] sprites;
	private Transform _parTransform;


	// Use this for initialization
	void Start () {
		_parTransform = gameObject.transform.parent;


	}

	public void setUp( Vector3 pos, int spriteIndex ){
		SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();

		sr.sprite = sprites[spriteIndex];

		// pos is treated as the top-left corner, then nudged a further 0.04 left and 0.04 down.
		pos.x += sr.bounds.size.x * 0.5f;
		pos.y -= sr.bounds.size.y * 0.5f;

		pos.x -= 0.04f;
		pos.y -= 0.04f;

		transform.position = pos;

	}

	// Update is called once per frame
	void Update () {

		Vector3 newRot = _parTransform.eulerAngles;
		// Negating the parent's world z angle mirrors its turn.
		newRot.z *= -1f;
		transform.eulerAngles = newRot;
	}
}
