/*
 * Applies currentAlpha to the sprite as a white-tinted colour, on Start and in any frame where it
 * differs from the value last applied.
 */
using UnityEngine;

public class AlphaControl : MonoBehaviour {
	
	private SpriteRenderer _sr;
	private float _lastAlpha = 1;
	public float currentAlpha = 1;
	
	void Awake() {
		_sr = GetComponent<Renderer>() as SpriteRenderer;
	}
	
	void Start(){
		updateAlpha();
	}
	
	void Update () {
		if(_lastAlpha != currentAlpha){ 
			updateAlpha();
		}
	}
	
	
	private void updateAlpha(){
		_sr.color = new Color( 1, 1, 1, currentAlpha);
		_lastAlpha = currentAlpha;
	}
	
}
