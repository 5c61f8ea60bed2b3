using UnityEngine;

/// <summary>
/// A pressable button. It shows its up sprite, tinted when tint is set, and its over sprite while
/// the pointer is over it. Pressed and released over it, it does what its name stands for, so a drag
/// that starts on a button can scroll a list instead; presses are ignored while it is dormant or
/// unavailable.
/// </summary>
public class BasicButton : MonoBehaviour 
{
	public Sprite up_sprite;
	public Sprite over_sprite;
	public bool tint;
	public Color tintColour = Color.white;
	public bool dormant;
	public bool unavailable;
	public bool _isOver;

	private SpriteRenderer _sr;
	private Collider2D _col;
	private bool _pressed;

	void Start () 
	{
		_sr = GetComponent<SpriteRenderer>();
		_col = GetComponent<Collider2D>();
		display();
	}

	void Update () 
	{
		_isOver = !dormant && !unavailable && _col.OverlapPoint(InputHandler.touchPos);
		display();
		if(_pressed && !InputHandler.touchDown)
		{
			_pressed = false;
			if(_isOver)
			{
				press();
			}
		}
	}

	private void display()
	{
		if(up_sprite != null)
		{
			_sr.sprite = (_isOver && over_sprite != null) ? over_sprite : up_sprite;
		}
		_sr.color = (tint && !_isOver) ? tintColour : Color.white;
	}

	void OnMouseDown () 
	{
		_pressed = !dormant && !unavailable;
	}

	private void press()
	{
		GameController gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		string n = gameObject.name;

		// Level select names its buttons lvl_N and BtnVideo_N; the menus' buttons are named in
		// their prefabs.
		if(n.StartsWith("lvl_"))
		{
			gc.playLevel(int.Parse(n.Substring(4)));
		}
		else if(n.StartsWith("BtnVideo_"))
		{
			gc.playVideo(int.Parse(n.Substring(9)));
		}
		else if(n == "BtnStart")
		{
			gc.startGame();
		}
		else if(n == "BtnPause")
		{
			gc.pauseGame();
		}
		else if(n == "BtnResume")
		{
			gc.resumeGame();
		}
		else if(n == "BtnLevelSelect")
		{
			gc.goToLevelSelect();
		}
		else if(n == "BtnNext")
		{
			gc.nextLevel();
		}
		else if(n == "BtnReplay")
		{
			gc.replayLevel();
		}
		else if(n == "BtnSkip")
		{
			gc.skipLevel();
		}
		else if(n == "BtnNoThanks")
		{
			gc.declineSkip();
		}
	}
}
