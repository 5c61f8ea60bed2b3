/*
 * Shows one digit as a sprite from a small or large font. For the first two seconds it undoes any
 * starting scale above 1.
 */
using UnityEngine;

public class NumberFrame : MonoBehaviour 
{
	public Sprite[] smallFont;
	public Sprite[] largeFont;
	
	SpriteRenderer _sr;
	public bool useLargeFont;
	
	bool _showNumber;
	
	void Awake ()
	{
		_sr = GetComponent("SpriteRenderer") as SpriteRenderer;
	}
	
	float _clampTime;
	Vector3 _ls;
	
	void Start () 
	{
		_clampTime = 2f;		
		_ls = transform.localScale;
	}
	
	public void show(int num)
	{
		_showNumber = true;
		
		if( useLargeFont )
		{
			// num indexes the font array directly, so it must lie within that array's range.
			_sr.sprite = largeFont[num];
		}
		else
		{
			_sr.sprite = smallFont[num];
		}
	}
	
	public void clear()
	{
		_sr.sprite = null;
		_showNumber = false;
	}
	
	
	void Update () 
	{
		if( _clampTime > 0 )
		{
			// _ls is read only in Start, so the reset can happen only on the first Update.
			if( _ls.x > 1 || _ls.y > 1 )
			{
				_ls.x = 1f;
				_ls.y = 1f;
				transform.localScale = _ls;
			}	
			
			_clampTime -= Time.deltaTime;
		}
	}
	
	
	
}
