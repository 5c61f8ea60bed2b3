using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Script used to track the progress of the time during gameplay
/// - Does not stop time
/// </summary>
public class TimerInGame : BasicUI
{
	//Reference to the game controller
	private GameController _gc;

	public enum State {GOLD, SILVER, BRONZE, NORM};
	/// <summary>
	/// Static, so the last state survives into the next scene until Start resets it.
	/// </summary>
	private static State _state = State.GOLD;

	public GameObject DigitPF;

	//List of number objects to be drawn as digits
	//Order: LM LS RS
	private List<GameObject> _digits = new List<GameObject>(3); 

	//Position of numbers
	private Vector2 _margin = new Vector2(0.34f,0.2f);

	//Par times
	private float 	_bronzeTime;
	private float 	_silverTime;
	private float 	_goldTime;

	//Colours of timer
	private Color32 _bronze = new Color32(240, 141, 0, 255);
	private Color32 _silver = new Color32(207, 180, 194, 255);
	private Color32 _gold = new Color32(242, 192, 20, 255);


	//Timer variables
	private float 	_startTime;
	private float	_curTime;
	private float	_timeTaken;

	//Track timer digits
	private int 	_mins;
	private int 	_secs;


	/// <summary>
	/// Set up
	/// </summary>
	private void Start () 
	{
		//Set up timer
		setPosition();
		// The countdown starts from the bronze par time, so the par times must be read before
		// setDigits copies _startTime into _curTime.
		getStartTime();
		setDigits(); 

		// Start forces BRONZE here; the first Update then moves it to GOLD if _timeTaken is under
		// the gold par, which plays no sound.
		_state = State.BRONZE;
		setColour(_bronze);

		//Set up reference to game controller
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();

	} //--------------------

	/// <summary>
	/// Get the starting time and par times
	/// </summary>
	private void getStartTime()
	{
		//Get times from parTimes
		_startTime = ParTimes.GetTime(GameController.gameLevel, ParTimes.Award.BRONZE);

		//Set par times
		_bronzeTime = _startTime;
		// Silver and gold are compared against time taken, not time left, so they are durations
		// from zero like the bronze time.
		_silverTime = ParTimes.GetTime(GameController.gameLevel, ParTimes.Award.SILVER);
		_goldTime = ParTimes.GetTime(GameController.gameLevel, ParTimes.Award.GOLD);

	} //--------------------

	//GET TIME
	//Return current time of timer
	public float getTime()
	{
		return _curTime;
	} //------------------

	//RESET
	//Reset timer
	public void resetTimer() 
	{
		_timeTaken = 0f;
		_curTime = _startTime;
		_mins = 0;
		_secs = 0;
	} //--------------------

	//GET TIME TAKEN
	//Return how long the player took
	public float getTimeTaken()
	{
		return _timeTaken;
	} //-------------------

	//SET POSITION
	//Put the timer in the top left corner
	private void setPosition ()
	{
		//Get the camera edge
		Vector3 cEdge = Camera.main.ViewportToWorldPoint(new Vector3(0f, 1f, 0f)); //<--Top left of screen
		//Adjust it a little for a margin
		Vector3 pos = new Vector3(cEdge.x+_margin.x,cEdge.y-_margin.y, 0f);

		//Apply
		transform.position = pos;


	} //---------------------------

	//SET TIMER
	//Create 3 NumberFrames (1 for minutes & 2 for seconds)
	private void setDigits()
	{
		//Reset timer
		_curTime = _startTime;
		_mins = 0;
		_secs = 0;

		//Gap between the digits
		float addGap = 0.2f;

		//Create the digits one at a time
		for( int d=0 ; d<3 ; d++ )
		{	
			//Before Setting up
			//Create the digits
			GameObject digit = Instantiate(DigitPF);
			NumberFrame numF = digit.GetComponent<NumberFrame>();
			
			//Set up digits
			numF.show(0);

			//Child into the timer
			digit.transform.position = transform.position;
			// Position is set before parenting so the local position read next starts from the
			// timer's own origin.
			digit.transform.parent = gameObject.transform;

			//Set local positions
			Vector3 localPos = digit.transform.localPosition;
			localPos.x = -0.16f;
			localPos.x += addGap * d;
			

			//Lastly
			//Apply local position, increment local move and add to list
			digit.transform.localPosition = localPos;
			_digits.Add(digit);
			// Gap shrinks per digit: offsets come out as -0.16, 0.04 and 0.17 for d = 0, 1, 2.
			addGap-= 0.035f*d;

			
		} //-- End for

	} //-----------------------------

	/// <summary>
	/// Display the time on the timer using breakdown_min, sec
	/// </summary>
	private void displayTime()
	{
		int min = 0;
		int sec = 0;

		//Break down remaining time to return the individual digits for Min and Seconds
		//Minutes only go up to 9
		float time = _curTime;		
		// Above 9 minutes the method returns early, leaving every digit at its old value; e.g. 605
		// seconds never updates the display.
		while(time >= 60)
		{
			time -= 60;
			min++;

			//Error check
			if(min > 9)
			{
				min = 9;
				return;
			}
		}
		// Floor means 59.9 seconds left shows as 59, so zero is only shown once time has fully run
		// out.
		sec = Mathf.FloorToInt(time);

		//Minutes
		if(min != _mins)
		{
			// Digits are only redrawn when the value changes; _mins and _secs of 0 match the
			// digits set to 0 in setDigits.
			_mins = min;

			NumberFrame nF = _digits[0].GetComponent<NumberFrame>();
			nF.show(_mins);
		}

		//Update Seconds if they had changed
		if(sec != _secs)
		{
			_secs = sec;

			//Break down into 10's and 1's
			int tens_sec = 0;
			int units_sec = 0;

			//Sec is only 1 digit
			string s = sec.ToString();
			// For 7 seconds, s is "7" so the tens digit stays 0; for 42, tens is 4 and units 2.
			if(s.Length < 2)
			{
				units_sec = sec;
			}else{ //Sec is 2 digits

				char c = s[0];
				tens_sec = int.Parse(c.ToString());
				c = s[1];
				units_sec = int.Parse(c.ToString());
			}

			//Show
			NumberFrame ts = _digits[1].GetComponent<NumberFrame>();
			NumberFrame us = _digits[2].GetComponent<NumberFrame>();

			ts.show(tens_sec);
			us.show(units_sec);


		}//--- End if.
	} //--------------------

	//Count down the timer
	void Update()
	{
		//Return if paused
		if(GameController.isPaused || _gc.state != _gc.IN_GAME || GameController.bossComplete)
			return;

		//Count timer used
		_timeTaken += Time.deltaTime;

		//(Down) The time left until the bronze par time
		_curTime = _bronzeTime - _timeTaken;

		//Bomb time
		if(_curTime > 0f)
			_curTime -= Time.deltaTime;
		if(_curTime < 0f)
			_curTime = 0f;

		//Count down
		displayTime(); //Anytime one number passes
		// Order matters: displayTime and colourManager both read the _curTime clamped just above.
		colourManager();
		
	} //-------------------

	/// <summary>
	/// Change timer colours when needed
	/// </summary>
	private void colourManager()
	{
		//Make sure we haven't ran out of time first
		if(_curTime == 0f)
		{
			//IGNORE
			if(_state == State.NORM)
				return;

			//SET
			_state = State.NORM;
			// Reaching exactly zero is the only way into NORM, and the clamp above guarantees that
			// exact value once time runs out.
			setColour(new Color32(255, 255, 255, 255));
			SoundManager.PlaySFX(SoundManager.SFXTypes.ting, 0.7f, 1f, false, false);
		}
		else //Time hasn't ran out
		{
			//If we have done sub par
			if(_timeTaken < _goldTime)
			{
				//IGNORE
				if(_state == State.GOLD)
					return;

				//SET
				_state = State.GOLD;
				// No sound for gold, since gold is only entered at the start of a level.
				setColour(_gold);
			} //---
			else if(_timeTaken < _silverTime)
			{
				//IGNORE
				if(_state == State.SILVER) //When we change update the state
					return;

				//SET
				_state = State.SILVER;
				setColour(_silver);
				SoundManager.PlaySFX(SoundManager.SFXTypes.ting, 0.7f, 0.8f, false, false);
			}
			else //Time is bronze
			{
				//IGNORE
				if(_state == State.BRONZE) //When we change update the state
					return;

				//SET
				_state = State.BRONZE;
				setColour(_bronze);
				SoundManager.PlaySFX(SoundManager.SFXTypes.ting, 0.7f, 0.9f, false, false);
			}

		} //--- End else

	} //---------------------------

	/// <summary>
	/// Set the timer colour
	/// </summary>
	/// <param name="c">colour to apply</param>
	private void setColour(Color32 c)
	{
		_sr.color = c;

		// Digits share the timer colour; setColour must not run before setDigits fills the list or
		// they keep the prefab colour.
		for( int d=0 ; d<_digits.Count ; d++ )
			_digits[d].GetComponent<SpriteRenderer>().color = c;

	} //-----------------------

	/// <summary>
	/// Get the tier of the award
	/// </summary>
	public GameController.Award GetAward()
	{
		// NORM falls through to NONE, so running out of time gives no award.
		GameController.Award award = GameController.Award.NONE;

		//Give out award
		if(_state == State.BRONZE)
		{
			award = GameController.Award.BRONZE;
		}
		else if(_state == State.SILVER)
		{
			award = GameController.Award.SILVER;
		}
		else if(_state == State.GOLD)
		{
			award = GameController.Award.GOLD;
		}

		return award;
	}


} //=========================================E.O.F=
