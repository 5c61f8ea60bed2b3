/*
 * Fades a clickable sprite in after a delay, then on click asks the current GAFVideo to move on to
 * its next scene.
 */
using UnityEngine;

public class SkipButton : MonoBehaviour
{
	public float displayAfter;
	private float startTime;
	private SpriteRenderer sr;
	private float progress;
	// Use this for initialization
	void Start () 
	{
		startTime = Time.time;
		sr = GetComponent<SpriteRenderer>();
		progress = 0f;
		setSpriteColor();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.time - startTime > displayAfter && progress < 1f)
		{
			// Steps are per frame, not per second, so the sprite is fully opaque 20 frames after
			// the delay.
			progress += 0.05f;
			if (progress >= 1f)
				progress = 1f;

			setSpriteColor();
		}
	}

	void OnMouseDown()
	{
		Debug.Log("MB");
		GAFVideo.instance.proceedToNextScene();
	}

	private void setSpriteColor()
	{
		if(sr)
		{
			Color c = sr.color;
			c.a = progress;
			sr.color = c;
		}
	}
}
