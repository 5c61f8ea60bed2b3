/*
 * Stores a part's rest local position and offsets its height from that rest point, never
 * cumulatively.
 */
using UnityEngine;

public class GirlPart : MonoBehaviour {

	private Vector3 _normPos;

	public void setUp( Vector3 locPos) {
		transform.localPosition = locPos;
		_normPos = locPos;
	}

	public void raiseAndLower( float dy ){
		Vector3 pos = _normPos;
		pos.y += dy;
		transform.localPosition = pos;
	}





}
