/*
 * Animates a light from a WheelControl's winchAngle each frame. Positive angles cycle the white
 * sprites and negative ones the red sprites. Zero steps the current set back to frame 0 and then
 * hides the light. setUp supplies the wheel and the placement, and Update does nothing until it
 * has run.
 */
using UnityEngine;

public class FrameLightControl : BasicObject 
{
	
	public Sprite[] whiteSprites;
	public Sprite[] redSprites;
	
	private Sprite[] _curSprites;
	
	private int _spriteIndex;
	private int _spriteIndexDir = 1;
	private WheelControl _wc;
	
	private int _dir;
	
	// Use this for initialization
	void Start () 
	{
		_spriteIndex = 0;
		_dir = 0;
		_curSprites = whiteSprites;
		_sr.sprite = _curSprites[_spriteIndex];
		_sr.enabled = false;
	}
	
	public void setUp(WheelControl wc, Vector3 pos, float rot = 0)
	{
		_curPos = pos;
		transform.position = _curPos;
		_wc = wc;
		// Rotations that are multiples of 90, 0 included, are turned a further 90 degrees: 180
		// becomes 270, while 45 stays 45.
		if (rot % 90 == 0)
		{
			rot += 90;
		}
		
		transform.rotation = Quaternion.Euler(0,0,rot);
	}
	
	
	private void displayFrame(float rot)
	{
		if(rot > 0)
		{
			// A change of direction restarts the new colour at frame 0.
			if(_dir < 1)
			{
				_dir = 1;
				_spriteIndex = 0;
				_spriteIndexDir = 1;
				_curSprites = whiteSprites;
			}
			else
			{
				// After the first pass the frames bounce between the last index and 6. With 10
				// sprites the order is 0 to 9, then 8, 7, 6, 7, 8, 9 and so on.
				if(_spriteIndex == _curSprites.Length - 1)
				{
					_spriteIndexDir = -1;
				}
				else if(_spriteIndex == 6)
				{
					_spriteIndexDir = 1;
				}
				_spriteIndex += _spriteIndexDir;
			}
			
			_sr.sprite = _curSprites[_spriteIndex];
			if(!_sr.enabled)
			{
				_sr.enabled = true;
			}
				
		}
		else if(rot < 0)
		{
			if(_dir > -1)
			{
				_dir = -1;
				_spriteIndex = 0;
				_spriteIndexDir = 1;
				_curSprites = redSprites;
			}
			else
			{
				if(_spriteIndex == _curSprites.Length - 1)
				{
					_spriteIndexDir = -1;
				}
				else if(_spriteIndex == 6)
				{
					_spriteIndexDir = 1;
				}
				_spriteIndex += _spriteIndexDir;
			}
		
				
			_sr.sprite = _curSprites[_spriteIndex];
			if(!_sr.enabled)
			{
				_sr.enabled = true;
			}
		
		}
		else
		{
			// At rest the frames step back one per update, and the renderer is hidden once frame 0
			// is reached.
			_dir = 0;
			_spriteIndexDir = -1;
			if(_spriteIndex == 0)
			{
				if(_sr.enabled)
				{
					_sr.enabled = false;
					return;
				}
			}
			else
			{
				_spriteIndex += _spriteIndexDir;
			}
			
			
		
				
			_sr.sprite = _curSprites[_spriteIndex];
		
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(_wc != null)
		{
			displayFrame(_wc.winchAngle);

		}
	}
}
