/*
 * Builds the level-select column of buttons and lets the player scroll the main camera through it
 * by dragging. Start creates a video button, then one button per level up to the highest unlocked
 * level, then a second video button once the game is complete, each 1.066 units below the one
 * before. The first level entry and the last entry set the camera's scroll limits. Update turns
 * finger movement into a pixel velocity that moves the camera, lets it decay after release, then
 * hands the camera to CameraControl to settle on the nearest button.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelect : MonoBehaviour 
{
	private GameController _gc;

	public GameObject LevelButtonPF;
	public GameObject VideoButtonPF;
	private List<GameObject> _btns;

	GameObject _bg;
	public Sprite bgSprite;
	SpriteRenderer _sr;


	float _totalBtnDistance;
	float _startPosY;
	
	float _maxY;
	float _minY;
	
	float _targetY;
	float _velY;
	float _maxVel = 10;
	
	bool _isTouching;
	float _lastTouchPosY;

	bool _scrollDisabled;
	bool _btnsEnabled = true;

	Vector3 _camPos;
	float _distFromTarget;
	float _camVel;
	Vector3 _lastCamPos;

	float r;

	void Start () 
	{
		Time.timeScale = 1;
		
		GameObject gameController = GameObject.FindWithTag ("GameController");
		
		if (gameController != null)
		{
			_gc = gameController.GetComponent<GameController> ();
			_gc.state = _gc.LEVEL_SELECT;
		}


		GameController.levelShared = false;
		
		// Pixels per world unit, in hundreds: 1136 pixels over a screen 5.68 units high give 2.
		r = Screen.height/100f /_gc.screenHeight;
		_gc.hasSponge = false;
		_gc.isRaining = false;
		_gc.nightime = false;
		
		SoundAmbiance.stopInGameBg ();
		_gc.playGUISFX ();

		_sr = gameObject.GetComponent<SpriteRenderer>();


		_scrollDisabled = false;
		
		_isTouching = false;
		
		_camPos = Camera.main.transform.position;
		_lastCamPos = _camPos;
		
		_startPosY = 1.58f; //edge of screen - half height of button
		
		
		//check what was the last level unlocked
		int lastLevelUnlocked = 1;
		for (int i = 1; i <=GameController.totalNumLevels; i++)
		{
			//has this LEVEL been achieved (due to level-locked requirements)
			if (SaveData.getLevelUnlocked(i))
			{
				lastLevelUnlocked = i;
			}			
		}
		
		
		// Entry 0 is a video button, so each level button's list index equals its level number,
		// which SetTargetY relies on.
		_btns = new List<GameObject>();
		
		CreateVideoButton(0);

		for (int i=1; i<=lastLevelUnlocked; i++)
		{
			CreateLevelButton(i);
		}

		if( GameController.gameComplete )
		{
			CreateVideoButton(41);
		}

		// Level 1 sits at 1.58 - 1.066 = 0.514, so the camera can go no higher than 0.014. The
		// lower limit is one unit above the last entry, e.g. -8.08 with ten levels and no end
		// video.
		_maxY = _btns[1].transform.position.y - 0.5f;
		_minY = _btns[_btns.Count-1].transform.position.y + 1;
	
		//add level tiles, if table has a big enough height.
		if( lastLevelUnlocked < 4 )
		{
			_scrollDisabled = true;
		}
		else
		{

			//add some additional bgs 
			{
				// The object's own background is hidden and replaced by five copies stacked
				// downward to cover the longer column.
				_sr.enabled = false;
			
			
				for(int i = 0; i <= 4; i++)
				{
					CreateBGsprite (i);
				}

			
			}

			
			int targetLvl = GameController.gameLevel;
			
			
			// A gameLevel of 0 falls back to the button one entry above the last unlocked level.
			if( targetLvl == 0 )
			{
				targetLvl = lastLevelUnlocked -1; //get top button
			}
			
			SetTargetY(targetLvl);
			
			positionCamAtTarget();
		}
	}

	void CreateBGsprite(int i)
	{
		GameObject go = new GameObject();
		go.AddComponent<SpriteRenderer>();
		go.GetComponent<SpriteRenderer>().sprite = bgSprite;
		go.GetComponent<SpriteRenderer>().sortingLayerName = "GUI";
		
		Vector3 pos = this.transform.position;
		// Tiles stack downward from y 0, each one sprite height below the last, at this object's x
		// and z.
		pos.y = (-bgSprite.bounds.size.y)*i;
		
		go.transform.position = pos;
	}
	
	
	void CreateVideoButton(int i)
	{
		GameObject go = Instantiate(VideoButtonPF);
		go.name = "BtnVideo_" + i;
		
		go.GetComponent<BasicButton>().tint = true;
		go.GetComponent<BasicButton>().tintColour = new Color32(164,0,67,255); //A4 0 C
		
		float height = 1.066f; //button height + spacer
		
		Vector3 pos = this.transform.position;
		pos.y = _startPosY;
		// Entry i sits 1.066*i below the top, so the end video at 41 lands below level 40.
		pos.y -= height*i;
		
		go.transform.position = pos;
		
		_btns.Add (go);
		
		_totalBtnDistance += (height)*(i+1);
	}
	
	
	
	
	void CreateLevelButton(int i)
	{
		GameObject go = Instantiate(LevelButtonPF);
		go.name = "lvl_" + i;
		
		LevelSelectButtonDisplay lsbd=  go.GetComponent<LevelSelectButtonDisplay>();
		lsbd.setUp(i);
		
		float height = 1.066f; //button height + spacer
		
		Vector3 pos = this.transform.position;
		pos.y = _startPosY;
		pos.y -= height*i;
		
		go.transform.position = pos;
		
		_btns.Add (go);
		
		_totalBtnDistance += (height)*(i+1);
	}
	
	
	
	
	void Update () 
	{
		
		if( _scrollDisabled )
		{
			return;
		}
		
		
		//mouse movements
		if(InputHandler.touchDown)
		{
			Vector3 mPos = Input.mousePosition;
			
			// The first frame of a touch only records the position and stops any camera glide.
			// Later frames set the velocity to the finger's pixel movement since the previous
			// frame.
			if( !_isTouching )
			{
				_isTouching = true;
				_lastTouchPosY = mPos.y;
				
				//stop the cam from auto travelling
				Camera.main.GetComponent<CameraControl>().abortMovement();
			}
			else
			{
				_velY = mPos.y - _lastTouchPosY;
				_lastTouchPosY =  mPos.y;
			}
		}
		else
		{
			_isTouching = false;
		}
		
		
		//now move cam up/down (be mindful of edges like 0 height of cam / table's topmost point)
		_camPos = Camera.main.transform.position;
		
		//decelerate vel
		if( !_isTouching )
		{
			// Friction of 10% per frame: a release speed of 20 pixels drops below 1 after 29
			// frames.
			_velY *= 0.9f;
		}
		
		// Pixels become world units through r. With r of 2, a 100-pixel drag moves the camera 0.5
		// units, opposite to the finger, so the content follows the finger.
		_camPos.y -= _velY /r/ 100; //100 = amount of pixels/units
		
		clampCamPos();


		Camera.main.transform.position = _camPos;




		// Once the motion has almost stopped, every frame re-aims CameraControl at the nearest
		// button at speed 12.
		if( !_isTouching )
		{
			if( Mathf.Abs(_velY) < 1 )
			{
				_velY = 0;
				_targetY = getNearestButton().y;
				moveCamToTarget(12);
			}
		}
		
		
		_lastCamPos = _camPos;
		
		//level buttons
		
		if( Mathf.Abs(_velY) > 1 )
		{
			if( _btnsEnabled )
			{
				toggleLevelButtons(false);
			}
		}
		else
		{
			if( !_btnsEnabled )
			{
				toggleLevelButtons(true);
			}
		}
	}


	//clamp cam pos
	void clampCamPos()
	{
		// Hitting either limit also zeroes the velocity, so a flick against an edge ends at once
		// and snapping can start in the same frame.
		if( _camPos.y < _minY )
		{
			_camPos.y = _minY;
			_velY = 0; //stop
		}
		if( _camPos.y > _maxY )
		{
			_camPos.y = _maxY;
			_velY = 0; //stop
		}
	}
	
	//as user stops - target the closest button to the middle
	Vector3 getNearestButton()
	{
		// Skips the first and last entries. It returns the origin if no entry lies within 1000
		// units, e.g. when the list holds only two entries.
		float closest = 1000;
		Vector3 targetPos = new Vector3(0,0,0);
		
		for(int i = 1; i < _btns.Count-1; i++)
		{
			GameObject go = _btns[i];
			
			float dist = Mathf.Abs( _camPos.y -  go.transform.position.y );
			
			if( dist < closest )
			{
				closest = dist;
				targetPos = go.transform.position;
			}
		}
		
		return targetPos;
		
	}
	
	void clampCamVel()
	{
		if( _camVel > _maxVel )
		{
			_camVel = _maxVel;
		}
		else if( _camVel < -_maxVel )
		{
			_camVel = -_maxVel;
		}
	}
	


	//sets camera movement to snap to a particular btn/lvl
	void SetTargetY(int lvl)
	{
		GameObject go = _btns[lvl];
		
		_targetY = go.transform.position.y;
	}
	
	void positionCamAtTarget()
	{
		_camPos = Camera.main.transform.position;
		// Only y changes; the camera keeps its x and z.
		_camPos.y = _targetY;
		Camera.main.transform.position = _camPos;
	}
	
	void moveCamToTarget(float speed = 6)
	{
		_camPos = Camera.main.transform.position;
		Vector2 targetPos = new Vector2(_camPos.x, _targetY);
		Camera.main.GetComponent<CameraControl>().setTargetButtonPos(targetPos, speed);
	}
	
	void toggleLevelButtons(bool b)
	{
		// Returns early when nothing changes, so dormancy is not rewritten every frame. The change
		// also covers the video buttons.
		if( _btnsEnabled == b )
		{
			return;
		}
		
		_btnsEnabled = b;
		
		
		for(int i = 0; i < _btns.Count ; i++)
		{
			BasicButton bb= _btns[i].GetComponent<BasicButton>();
			bb.dormant = !b;
		}
	}
}
