/*
 * Sizes the orthographic camera by the screen's height-to-width ratio against a 1.775 reference,
 * and eases that size toward twice a given level width.
 */
using UnityEngine;

public class CameraScaleControl : MonoBehaviour {

	private float refRatio;
	private float ratio;
	private float _size;

	void Awake(){
		refRatio = 1.775f;
		float screenW = Screen.width;
		float screenH = Screen.height;
		ratio = screenH / screenW;
		_size = 2.84f;

		GetComponent<Camera>().orthographicSize = _size * (ratio / refRatio);
	}

	
	public void zoomToLevelWidth(float levelWidth){
		float newTargetSize = levelWidth * 2;
		// Each call moves 1% of the remaining way toward the target.
		_size = (_size * 0.99f) + (newTargetSize * 0.01f);
		GetComponent<Camera>().orthographicSize = _size * (ratio / refRatio);
	}
}
