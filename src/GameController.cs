using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the game from the object tagged "GameController", beside the Generator: it loads levels and
/// handles death and respawn, checkpoints, completion and cups, pause, the skip offer and the moves
/// between scenes. Each scene has its own controller, so what must last from scene to scene is
/// static.
/// </summary>
public class GameController : MonoBehaviour 
{
	public enum Award { NONE, BRONZE, SILVER, GOLD };

	public const int totalNumLevels = 40;

	public static int gameLevel;
	public static bool bossLevel;
	public static bool bossComplete;
	public static bool gameComplete;
	public static bool isPaused;
	public static bool levelShared;
	public static int numDeathsForSkipMenu;
	public static string premiumPrice = string.Empty;

	public readonly int TITLE_MENU = 0;
	public readonly int LEVEL_SELECT = 1;
	public readonly int IN_GAME = 2;
	public readonly int GAME_OVER = 3;
	public int state;

	//Level data, written by the Generator
	public int numCols;
	public int numRows;
	public int gridCount;
	public bool hasSponge;
	public bool isRaining;
	public bool hasWater;
	public bool nightime;
	public bool evening;
	public bool checkpointReached;
	public float genGap;
	public bool resetClock;
	public float waterline;

	//Size of the camera's view in world units
	public float screenWidth;
	public float screenHeight;

	public bool startGameFlag;
	public bool _removeTutorial;

	public GameObject TransitionPF;
	public GameObject TimerPF;
	public GameObject TutorialPF;
	public GameObject PauseMenuPF;
	public GameObject LevelCompleteMenuPF;
	public GameObject SkipMenuPF;
	/// <summary>
	/// The level-complete menu's picture for each award, in Award order.
	/// </summary>
	public Sprite[] awardSprites;
	public int deathsBeforeSkipMenu = 5;

	private Generator _gen;
	private GameObject _player;
	private Transform _checkpoint;
	private TimerInGame _timer;
	private GameObject _pauseMenu;
	private GameObject _skipMenu;
	private float _levelTime;
	private Award _levelAward;
	private float _birdWait;
	private float _lightningWait;

	void Awake () 
	{
		_gen = GetComponent<Generator>();
		gameComplete = SaveData.getGameComplete();
		Camera cam = Camera.main;
		screenHeight = cam.orthographicSize * 2f;
		screenWidth = screenHeight * cam.aspect;
	}

	/// <summary>
	/// While a level is played, a bird flies across now and then, and in the rain lightning flashes.
	/// </summary>
	void Update () 
	{
		if(isPaused || state != IN_GAME)
		{
			return;
		}
		if(waitOver(ref _birdWait))
		{
			_gen.addFlyingBird();
		}
		if(isRaining && waitOver(ref _lightningWait))
		{
			_gen.addLightning();
		}
	}

	/// <summary>
	/// Counts a wait down by the frame's play; once it runs out, a fresh wait of 8 to 20 seconds
	/// starts and true is returned.
	/// </summary>
	private bool waitOver (ref float wait) 
	{
		wait -= Time.deltaTime;
		if(wait > 0)
		{
			return false;
		}
		wait = Utils.randomDistribution(8, 20);
		return true;
	}

	//---------------
	// Level
	//---------------

	/// <summary>
	/// Builds level gameLevel and starts play. Called by the transition once the "Game" scene has
	/// loaded.
	/// </summary>
	public void loadLevel () 
	{
		isPaused = false;
		Time.timeScale = 1f;
		numDeathsForSkipMenu = 0;
		_checkpoint = null;
		_removeTutorial = false;
		bossLevel = gameLevel == totalNumLevels;

		_gen.createLevelTileDatas(XMLManager.getLevelXML(gameLevel));
		_gen.createLevel();
		_gen.flattenLayers();
		if(bossLevel)
		{
			_gen.addBoss();
		}

		_timer = addToCamera(TimerPF).GetComponent<TimerInGame>();
		addPlayer();
		if(gameLevel == 1)
		{
			addToCamera(TutorialPF);
		}
		SoundAmbiance.startInGameBg(isRaining);
		_birdWait = Utils.randomDistribution(8, 20);
		_lightningWait = Utils.randomDistribution(8, 20);
		state = IN_GAME;
		startGameFlag = true;
	}

	/// <summary>
	/// Puts the player at the start, or at the checkpoint reached, and restarts the clock.
	/// </summary>
	public void addPlayer () 
	{
		_player = _gen.createPlayer();
		if(resetClock)
		{
			_timer.resetTimer();
			resetClock = false;
		}
	}

	public GameObject GetPlayer () 
	{
		return _player;
	}

	/// <summary>
	/// The wheel that has the player, or null.
	/// </summary>
	public GameObject getCurrentWheel () 
	{
		foreach(GameObject wheel in _gen.wheels)
		{
			if(wheel.GetComponent<WheelControl>().withPlayer)
			{
				return wheel;
			}
		}
		return null;
	}

	/// <summary>
	/// Moves a camera centre so the view stays inside the level, which spans numCols by numRows
	/// cells of 0.08 around the origin. Along a side where the level is smaller than the view, the
	/// view is centred.
	/// </summary>
	public Vector2 clampCameraToScreen (Vector2 p) 
	{
		p.x = clampToLimit(p.x, numCols * 0.04f - screenWidth * 0.5f);
		p.y = clampToLimit(p.y, numRows * 0.04f - screenHeight * 0.5f);
		return p;
	}

	private float clampToLimit (float v, float limit) 
	{
		if(limit <= 0)
		{
			return 0;
		}
		if(v > limit)
		{
			return limit;
		}
		return v < -limit ? -limit : v;
	}

	/// <summary>
	/// Eases the camera up to the top wheel, where the boss starts.
	/// </summary>
	public void panCameraToTop () 
	{
		Vector3 top = _gen.wheels[0].transform.position;
		Vector2 p = clampCameraToScreen(new Vector2(top.x, top.y));
		Camera.main.GetComponent<CameraControl>().setBossTopWheelPos(p);
	}

	/// <summary>
	/// Drains the water to the bottom of the level. Every piece of the water gets the new level;
	/// the controller piece moves the waterline with it.
	/// </summary>
	public void waterSwitchActivated () 
	{
		foreach(GameObject go in _gen.water)
		{
			WaterControl w = go.GetComponent<WaterControl>();
			if(w != null)
			{
				w.setNewWaterLevel(numRows * -0.04f);
			}
		}
	}

	//---------------
	// Death and respawn
	//---------------

	/// <summary>
	/// Hazards call this every frame they touch the player; only the first call counts.
	/// </summary>
	public void playerDied () 
	{
		if(_player == null || state != IN_GAME)
		{
			return;
		}
		WheelControl wc = _player.GetComponent<PlayerControl>().GetParentWheelControl();
		_gen.createPlayerDeathAnim(_player.transform, wc);
		Destroy(_player);
		_player = null;
		startGameFlag = false;
		numDeathsForSkipMenu++;
	}

	/// <summary>
	/// The wheel has turned back after a death, so the player may come back.
	/// </summary>
	public void resetAvail () 
	{
		startGameFlag = true;
	}

	/// <summary>
	/// Puts back the tiles, crumbled tiles and bombs of the wheel the player died on.
	/// </summary>
	public void resetTiles () 
	{
		resetObjects(_gen.activeTiles);
		resetObjects(_gen.extras);
		resetObjects(_gen.obsticals);
	}

	private void resetObjects (List<GameObject> list) 
	{
		foreach(GameObject go in list)
		{
			// Each reset reads the wheel it sits on, so objects off the wheels are left alone.
			if(go == null || go.transform.parent == null)
			{
				continue;
			}
			Tile t = go.GetComponent<Tile>();
			if(t != null)
			{
				t.resetPos();
			}
			TileCrumble tc = go.GetComponent<TileCrumble>();
			if(tc != null)
			{
				tc.resetTile();
			}
			Bomb b = go.GetComponent<Bomb>();
			if(b != null)
			{
				b.reset();
			}
		}
	}

	public void SetCheckpoint (Transform t) 
	{
		_checkpoint = t;
		checkpointReached = true;
	}

	public Transform GetCheckpoint () 
	{
		return _checkpoint;
	}

	public bool canAddSkipMenu () 
	{
		return numDeathsForSkipMenu >= deathsBeforeSkipMenu;
	}

	/// <summary>
	/// Offers to skip the level. The death animation waits while the game is over.
	/// </summary>
	public void addSkipMenu () 
	{
		state = GAME_OVER;
		_skipMenu = addToCamera(SkipMenuPF);
	}

	/// <summary>
	/// After the video: the next level is unlocked and played.
	/// </summary>
	public void skipLevel () 
	{
		numDeathsForSkipMenu = 0;
		if(gameLevel < totalNumLevels)
		{
			SaveData.setLevelUnlocked(gameLevel + 1);
		}
		nextLevel();
	}

	/// <summary>
	/// The offer is declined: the count starts again and the player comes back.
	/// </summary>
	public void declineSkip () 
	{
		numDeathsForSkipMenu = 0;
		Destroy(_skipMenu);
		state = IN_GAME;
	}

	//---------------
	// Completion
	//---------------

	/// <summary>
	/// The player reached the exit: the clock stops, the time and cup are saved, the next level is
	/// unlocked, achievements are granted and the exit animation starts. Only the first call counts.
	/// </summary>
	public void levelComplete (Transform t) 
	{
		if(state != IN_GAME)
		{
			return;
		}
		state = GAME_OVER;
		saveResult();
		if(gameLevel < totalNumLevels)
		{
			SaveData.setLevelUnlocked(gameLevel + 1);
		}
		grantAwardAchievements();
		_gen.addExitAnim(t);
	}

	/// <summary>
	/// The achievements for cups, after the level's result is saved: first cup, first gold, halfway,
	/// all cups and all gold.
	/// </summary>
	private void grantAwardAchievements () 
	{
		if(_levelAward != Award.NONE)
		{
			Achievements.achievementHandler(Achievements.id_startofthecollection);
		}
		if(_levelAward == Award.GOLD)
		{
			Achievements.achievementHandler(Achievements.id_goldentouch);
		}
		if(gameLevel >= totalNumLevels / 2)
		{
			Achievements.achievementHandler(Achievements.id_noturningback);
		}
		bool allCups = true;
		bool allGold = true;
		for(int i = 1; i <= totalNumLevels; i++)
		{
			allCups &= GetLevelAward(i) != Award.NONE;
			allGold &= GetLevelAward(i) == Award.GOLD;
		}
		if(allCups)
		{
			Achievements.achievementHandler(Achievements.id_alltrophies);
		}
		if(allGold)
		{
			Achievements.achievementHandler(Achievements.id_midastouch);
		}
	}

	/// <summary>
	/// Keeps the level's best time and best award.
	/// </summary>
	private void saveResult () 
	{
		_levelTime = _timer.getTimeTaken();
		_levelAward = _timer.GetAward();
		float best = SaveData.getLevelTime(gameLevel);
		if(best <= 0 || _levelTime < best)
		{
			SaveData.setLevelTime(gameLevel, _levelTime);
		}
		if(_levelAward > SaveData.getLevelAward(gameLevel))
		{
			SaveData.setLevelAward(gameLevel, _levelAward);
		}
	}

	/// <summary>
	/// Called when the exit animation ends: the time and award, and buttons for the next level, a
	/// replay and level select.
	/// </summary>
	public void addLevelCompleteMenu () 
	{
		GameObject menu = addToCamera(LevelCompleteMenuPF);
		menu.GetComponent<SpriteRenderer>().sprite = awardSprites[(int)_levelAward];
		menu.GetComponentsInChildren<ClockControl>()[0].setUp(_levelTime, _levelAward);
	}

	/// <summary>
	/// The boss has fallen from the last wheel: the game is complete and the ending follows.
	/// </summary>
	public void bossLevelComplete () 
	{
		bossComplete = true;
		gameComplete = true;
		saveResult();
		grantAwardAchievements();
		SaveData.setGameComplete();
		Achievements.achievementHandler(Achievements.id_reunited);
		addTransition("StoryEnd", true, true);
	}

	public static float GetLevelTime (int lvl) 
	{
		return SaveData.getLevelTime(lvl);
	}

	/// <summary>
	/// The best award saved for the level; NONE for a level never finished.
	/// </summary>
	public static Award GetLevelAward (int lvl) 
	{
		return SaveData.getLevelAward(lvl);
	}

	//---------------
	// Menus and scenes
	//---------------

	public void pauseGame () 
	{
		if(isPaused || state != IN_GAME)
		{
			return;
		}
		isPaused = true;
		Time.timeScale = 0f;
		_pauseMenu = addToCamera(PauseMenuPF);
	}

	public void resumeGame () 
	{
		isPaused = false;
		Time.timeScale = 1f;
		Destroy(_pauseMenu);
	}

	public void startGame () 
	{
		addTransition("StoryOpen", true, false);
	}

	public void playLevel (int level) 
	{
		gameLevel = level;
		addTransition("Game", true, false);
	}

	public void nextLevel () 
	{
		playLevel(gameLevel + 1);
	}

	public void replayLevel () 
	{
		playLevel(gameLevel);
	}

	public void goToLevelSelect () 
	{
		isPaused = false;
		addTransition("LevelSelect", true, false);
	}

	/// <summary>
	/// Replays the opening (slot 0) or the ending cutscene, which then returns to level select.
	/// </summary>
	public void playVideo (int slot) 
	{
		GAFVideo.sceneOverride = "LevelSelect";
		addTransition(slot == 0 ? "StoryOpen" : "StoryEnd", true, true);
	}

	/// <summary>
	/// Fades to white or black, loads the scene and fades back. While one transition runs, another
	/// is not started.
	/// </summary>
	public void addTransition (string scene, bool shouldFadeOut, bool setToBlack) 
	{
		if(Transition.GetInstance() != null)
		{
			return;
		}
		GameObject t = Instantiate(TransitionPF);
		t.GetComponent<Transition>().setUp(scene, shouldFadeOut, setToBlack);
	}

	/// <summary>
	/// The menus' background sound, started once however often it is asked for.
	/// </summary>
	public void playGUISFX () 
	{
		SoundManager.PlaySFX(SoundManager.SFXTypes.waves_loop, 1f, 1f, true);
	}

	/// <summary>
	/// Makes an interface piece that moves with the camera; the prefab's position is its place
	/// relative to the camera.
	/// </summary>
	private GameObject addToCamera (GameObject prefab) 
	{
		GameObject go = Instantiate(prefab);
		Vector3 offset = go.transform.position;
		go.transform.parent = Camera.main.transform;
		go.transform.localPosition = offset;
		return go;
	}
}
