using UnityEngine;

/// <summary>
/// Base of the on-screen interface pieces: keeps the sprite renderer, fetched in Awake so it is
/// ready before Start.
/// </summary>
public class BasicUI : MonoBehaviour 
{
	protected SpriteRenderer _sr;

	void Awake () 
	{
		_sr = GetComponent<SpriteRenderer>();
	}
}
