using UnityEngine;

/// <summary>
/// Plays its sprites at fps frames per second. It loops, or with oneShot destroys itself after the
/// last frame.
/// </summary>
public class BasicAnim : MonoBehaviour 
{
	public Sprite[] sprites;
	public int fps = 15;
	public bool oneShot;

	protected int _index;
	protected float _fGap;
	protected float _t;
	protected SpriteRenderer _sr;
	protected bool animComplete;

	void Awake ()
	{
		_sr = GetComponent<SpriteRenderer>();
		_index = 0;
		_fGap = 1f / fps;
		_t = _fGap;
	}

	void Update () 
	{
		bool changeSprite = false;
		_t -= Time.deltaTime;
		while(_t < 0)
		{
			_t += _fGap;
			_index++;
			changeSprite = true;
		}
		if(_index >= sprites.Length)
		{
			_index = 0;
			if(oneShot)
			{
				animComplete = true;
				Destroy(gameObject);
				return;
			}
		}
		if(changeSprite)
		{
			_sr.sprite = sprites[_index];
		}
	}
}
