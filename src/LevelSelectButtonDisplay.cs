/*
 * Dresses one level button by its level number. It picks the button's sprites, tint and digit
 * colours, spells the number with digit objects, and adds cup and clock children for the saved
 * award and time. setUp must run right after instantiation, since Update reads the BasicButton
 * that setUp fetches. Update watches the button's hover flag and recolours the digits only when
 * that flag changes.
 */
using UnityEngine;
using System.Collections.Generic;


public class LevelSelectButtonDisplay : MonoBehaviour 
{

	public GameObject DigitPF;
	private BasicButton _bb;
	
	List<GameObject> _digits = new List<GameObject>();
	
	public Sprite[] spritesUp;
	public Sprite[] spritesOver;
	
	int _index;
	bool _canTint;
	
	Color32 _normColour = new Color32(164,0,67,255); //A4 0
	Color32 _overColour = new Color32(242,192,20,255); //gold
	
	
	public GameObject smallCupGoldPF;
	public GameObject smallCupSilverPF;
	public GameObject smallCupBronzePF;

	public GameObject ClockPF;

	void Start () 
	{
	
	}

	bool _isOver;
	int _lvl;
		
	public void setUp(int i)
	{
		_index = i;
		_lvl = i;
		
		// Wraps the level into the sprite arrays by repeated subtraction: with six sprites, level
		// 14 uses sprite 2. spritesOver must be at least as long as spritesUp.
		while( _index >= spritesUp.Length )
		{
			_index -= spritesUp.Length;
		}
	
		_bb = gameObject.GetComponent<BasicButton>();
		
		_bb.up_sprite = spritesUp[_index];
		_bb.over_sprite = spritesOver[_index];
		
		_canTint = true;
		
		//pattern of tinting
		if( i > 1 && i <= 4 )
		{
			_canTint = false;
		}
		else if( i >= 8 && i <= 10 )
		{
			_canTint = false;
		}
		else if( i >= 14 && i <= 16 )
		{
			_canTint = false;
		}
		else if( i >= 20 && i <= 22 )
		{
			_canTint = false;
		}
		else if( i >= 26 && i <= 28 )
		{
			_canTint = false;
		}
		else if( i >= 32 && i <= 34 )
		{
			_canTint = false;
		}
		else if( i >= 38 && i <= 40 )
		{
			_canTint = false;
		}
		
		
		
		
		
		
		if( _canTint)
		{
			_bb.tint = true;
			_bb.tintColour = new Color32(164,0,67,255); //A4 0 C
		}
		else
		{
			// Untinted buttons go back to white on hover-out instead of the crimson.
			_normColour = new Color32(255,255,255,255); //white
		}
		
		
		//------- NUMBER ------------
		
		
		string lvlIND = i.ToString();
		
		int length = lvlIND.Length;
		
		float startPosX = 0;
		
		for(int j = 0; j < length; j++)
		{
			GameObject go = Instantiate (DigitPF);
			
			NumberFrame nf = go.GetComponent<NumberFrame>();
			
			nf.useLargeFont = true;
			
			char c = lvlIND[j];
			int dig = int.Parse(c.ToString());
			
			nf.show(dig);
			
			// The digit is placed in world space before parenting, so it keeps this offset from
			// wherever the button sits when setUp runs. Later moves of the button carry the digits
			// along.
			Vector3 pos = new Vector3(-0.35f,0,0);
			pos.x += startPosX;
			go.transform.position = pos;
			go.transform.parent = gameObject.transform;
			
			_digits.Add(go);
			
			// Untinted digits keep the prefab colour until the first hover.
			if( _canTint)
			{
				go.GetComponent<SpriteRenderer>().color = _normColour;
			}

			// The next digit starts after this one's width plus a 0.03 gap.
			float digWidth= go.GetComponent<SpriteRenderer>().sprite.bounds.size.x+ 0.03f;
			startPosX += digWidth;
		}
		
		displayCups();

		displayClock();
	}


	void displayClock()
	{
		float levelTime = GameController.GetLevelTime(_lvl);
		
		GameObject go = Instantiate(ClockPF);
		
		go.GetComponent<ClockControl>().setUp(levelTime, GameController.GetLevelAward(_lvl) );
		
		Vector3 pos = new Vector3(0,0,0);
		pos.y = -0.1f;
		pos.x = 0.5f;
		
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = pos;

		if( !_canTint )
		{
			go.GetComponent<ClockControl>().beWhite = true;
		}

	}

	void displayCups()
	{
		//check what cup has been earned and add them
		GameController.Award cupAward = GameController.GetLevelAward(_lvl);
		
		// A higher award also shows the lower cups: gold shows three, silver two and bronze one.
		// Any other award shows none.
		if( cupAward == GameController.Award.GOLD )
		{
			addGoldCup();
			addSilverCup();
			addBronzeCup();
		}
		else if(  cupAward == GameController.Award.SILVER )
		{
			addSilverCup();
			addBronzeCup();
		}
		else if(  cupAward == GameController.Award.BRONZE )
		{
			addBronzeCup();
		} 
		
	}
	
	
	//CUP stuff:
	void addGoldCup()
	{
		GameObject go = Instantiate (smallCupGoldPF);
		
		go.transform.parent = gameObject.transform;
		
		Vector3 pos = new Vector3(0,0,0);
		pos.x = 0.7f;
		pos.y = 0.15f;
		
		go.transform.localPosition = pos;
	}
	void addSilverCup()
	{
		GameObject go = Instantiate (smallCupSilverPF);
		
		go.transform.parent = gameObject.transform;
		
		Vector3 pos = new Vector3(0,0,0);
		pos.x = 0.5f;
		pos.y = 0.15f;
		
		go.transform.localPosition = pos;
	}
	void addBronzeCup()
	{
		GameObject go = Instantiate (smallCupBronzePF);
		
		go.transform.parent = gameObject.transform;
		
		Vector3 pos = new Vector3(0,0,0);
		pos.x = 0.3f;
		pos.y = 0.15f;
		
		go.transform.localPosition = pos;
	}
	
	void Update () 
	{
		// Only a change of hover state recolours, so the loop over the digits does not run every
		// frame.
		if( _bb._isOver )
		{
			if( !_isOver )
			{
				updateDigitsColor(_overColour);
				_isOver = true;
			}
		}
		else
		{
			if( _isOver )
			{
				updateDigitsColor(_normColour);
				_isOver = false;
			}
		}
	}
	
	void updateDigitsColor(Color32 c)
	{
		for(int i = 0; i < _digits.Count; i++)
		{
			GameObject go = _digits[i];
			go.GetComponent<SpriteRenderer>().color = c;
		}
	}
}
