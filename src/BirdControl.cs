using UnityEngine;

/// <summary>
/// A bird. One placed in a level sits and caws now and then; one made by Generator.addFlyingBird
/// starts just off the view and flies across it with a flap, then is gone. The BasicAnim beside it
/// plays the sitting or flying frames.
/// </summary>
public class BirdControl : BasicObject 
{
	public Sprite[] sitSprites;
	public Sprite[] flySprites;
	public float flySpeed = 1.2f;

	private int _dir;
	private bool _flying;
	private bool _seen;
	private float _cawWait = 3f;

	/// <summary>
	/// A sitting bird is placed by its top-left corner and faces dir; a flying one starts at pos and
	/// flies away from the dir side.
	/// </summary>
	public void setUp(Vector3 pos, int dir, bool flying = false)
	{
		_dir = dir;
		_flying = flying;
		Sprite[] sprites = flying ? flySprites : sitSprites;
		GetComponent<BasicAnim>().sprites = sprites;
		_sr.sprite = sprites[0];
		_curPos = pos;
		if(!flying)
		{
			width = _sr.sprite.bounds.size.x;
			height = _sr.sprite.bounds.size.y;
			_curPos.x += width * 0.5f;
			_curPos.y -= height * 0.5f;
		}
		else
		{
			SoundManager.PlaySFX(SoundManager.SFXTypes.flapping_1, 0.5f, Utils.varyPitch(), false, false);
		}
		transform.position = _curPos;
		if(dir == -1)
		{
			scaleX(-1);
		}
	}

	void Update () 
	{
		if(_flying)
		{
			_curPos.x -= _dir * flySpeed * Time.deltaTime;
			transform.position = _curPos;
			// It starts off the view, so it is gone once it has been seen and left it again.
			bool onScreen = Utils.isOnScreen(_curPos);
			if(_seen && !onScreen)
			{
				Destroy(gameObject);
			}
			_seen |= onScreen;
		}
		else
		{
			_cawWait -= Time.deltaTime;
			if(_cawWait <= 0)
			{
				_cawWait = Utils.randomDistribution(3, 8);
				SoundManager.PlaySFX(SoundManager.SFXTypes.caw, 0.3f, Utils.varyPitch(), false, true);
			}
		}
	}
}
