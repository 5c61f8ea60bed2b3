using UnityEngine;
using GAF.Core;
using UnityEngine.SceneManagement;

public class GAFVideo : MonoBehaviour 
{
	public static GAFVideo instance;

	private GAFMovieClip gafMovie; //gaf movie (animation)
	private GAFBakedMovieClip gafBakedMovie;
	private bool _isPlaying;
	private bool _hasPlayed;
	private float _pauseTime;

	public bool useTransition;
	public bool blackOutTransition; //should it fade to white, or fade to black?
	public string nextScene;

	public static string sceneOverride = string.Empty;

	void Awake()
	{
		instance = this;
		gafMovie = GetComponent<GAFMovieClip>();

		// A plain clip takes priority; the baked clip is only looked up when none is present.
		if(!gafMovie)
		{
			gafBakedMovie = GetComponent<GAFBakedMovieClip>();
		}
	}
	// Use this for initialization
	void Start () 
	{
		// Cutscenes may follow a paused scene, so the time scale is restored before playback.
		Time.timeScale = 1f;
		_isPlaying = false;
		_hasPlayed = false;
	} //----------------

	void Update () 
	{
		bool nextScene = false;

		if(gafMovie)
		{
			//If movie has loaded, and we haven't called play
			//call play
			if(gafMovie.isLoaded && !_isPlaying && !_hasPlayed)
			{
				gafMovie.play();
				_isPlaying = true;
			}

			//If we are playing, and the animation has finished, move to the next scene
			if(_isPlaying && !gafMovie.isPlaying())
			{
				nextScene = true;
			}
		}
		else if(gafBakedMovie)
		{
			//If movie has loaded, and we haven't called play
			//call play
			if(gafBakedMovie.isLoaded && !_isPlaying && !_hasPlayed)
			{
				gafBakedMovie.play();
				_isPlaying = true;
			}

			//If we are playing, and the animation has finished, move to the next scene
			if(_isPlaying && !gafBakedMovie.isPlaying())
			{
				nextScene = true;
			}
		}

		//We finished playing the video
		if(nextScene)
		{
			// The clip is not played again, and proceed is called once.
			_isPlaying = false;
			_hasPlayed = true;
			proceedToNextScene();
		}
	} //--------------

	public void proceedToNextScene()
	{
		// An empty nextScene means the video just ends, and a pending sceneOverride is kept.
		if(this.nextScene == string.Empty)
			return;

		if(sceneOverride != string.Empty)
		{
			// The override is used once and then cleared so later videos return to their own
			// target.
			this.nextScene = sceneOverride;
			sceneOverride = string.Empty;
		}

		//GAME CONTROLLER?
		if(useTransition)
		{
			GameObject gc = GameObject.FindWithTag("GameController");
			gc.GetComponent<GameController>().addTransition(this.nextScene, true, blackOutTransition);
		}else{
			SceneManager.LoadScene(this.nextScene);
		}

	}
}
