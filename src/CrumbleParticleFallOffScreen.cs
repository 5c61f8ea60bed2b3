using UnityEngine;

/// <summary>
/// Holds only state fields and does nothing at runtime.
/// </summary>
public class CrumbleParticleFallOffScreen : MonoBehaviour
{
	// variables
	private Vector3 _curPos;	
	private bool _isFalling;

	// Use this for initialization
	void Start () {
	
	}

}
