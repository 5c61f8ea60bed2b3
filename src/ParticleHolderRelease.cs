/*
 * Detaches every descendant to the scene root, then destroys the emptied holder so its contents
 * survive.
 */
using UnityEngine;

public class ParticleHolderRelease : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		Transform[] children = gameObject.GetComponentsInChildren<Transform>();

		foreach( Transform t in children ){

			t.parent = null;
		}

		Destroy( gameObject );



	}
	
	void Update () {
	
	}
}
