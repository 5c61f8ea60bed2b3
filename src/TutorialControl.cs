using UnityEngine;

public class TutorialControl : BasicUI 
{
	private GameController _gc;

	public Sprite[] sprites;
	public int fps = 15;
	protected int _index;
	protected float _fGap;
	protected float _t;
	protected float _wait = 7f;
	// Use this for initialization
	void Awake () 
	{
		_sr = GetComponent<SpriteRenderer>();
		_sr.enabled = false;
		_index = 0;
		// At 15 fps this is about 0.067 seconds per frame; fps of 0 would make it infinite.
		_fGap = 1f/fps; //Time between frames (determines animation speed)
		_t = _fGap; //Sprite timer
	}

	void Start()
	{
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_gc._removeTutorial = false;

	} //---------------------

	// Update is called once per frame
	void Update () 
	{
		//Wait for a bit before showing tutorial
		if(_wait > 0)
		{
			_wait -= Time.deltaTime;

			//Revive sprite
			if(_wait <= 0)
			{
				_sr.enabled = true;
			}

			return;
		}

		bool updateSprite = false;

		_t -= Time.deltaTime; //Decrement sprite timer
		// A long frame can advance several sprites at once so the animation keeps pace.
		while(_t < 0f) //Check if we overflew
		{
			//Increment and catch
			_t += _fGap;
			_index++;
			updateSprite = true;
		} //---------End of while

		//Go back to start
		if(_index >= sprites.Length)
		{
			// Removal is only checked on wrap, so the tutorial always finishes its loop before
			// being destroyed.
			_index = 0;

			//Destroy object if GC tells it to - GC MUST BE LAST ROW OF TUTORIAL
			if(_gc._removeTutorial)
				Destroy(gameObject);
		}//--- End if
			

		//Change sprite to current index
		if(updateSprite)
			_sr.sprite = sprites[_index];

	} //-----------------------
		
} //=========================================
