using UnityEngine;
using UnityEngine.SceneManagement;

public class Transition : MonoBehaviour 
{
	//Reference to game controller
	protected GameController _gc;
	protected SpriteRenderer _sr; //Reference to the sprite of the transition
	protected float _alpha; //Alpha of the transition
	protected bool _fadeIn; //Phase for transition to appear
	protected bool _fadeOut; //Phase for transition to fade out

	protected bool shouldFadeOut;
	private bool _setToBlack;

	private string _target  = string.Empty; //Target scene

	public GameObject LoadingPF;
	private GameObject _loading;

	//Reference to itself
	private static Transition _instance; 
	void Awake()
	{
		//Dont reference itself if one already refers to it
		if(_instance != null)
		{
			// A second copy destroys itself but still runs the rest of Awake this frame.
			Destroy(gameObject);
		}else{ //Reference itself as only transition
			_instance = this;
		}

		//Dont destroy on load
		DontDestroyOnLoad(gameObject);

		//Get reference to sprite renderer
		_sr = GetComponent<Renderer>() as SpriteRenderer;

	} //--------------

	void Start()
	{
		//Create Loading screen P.F
		_loading = Instantiate(LoadingPF);
		_loading.GetComponent<SpriteRenderer>().enabled = false;
		// Parented so it survives scene loads along with this object.
		_loading.transform.parent = gameObject.transform;
	} //------------------------

	//Get reference to game controller if there isnt one
	private void getGameController()
	{
		//Reference if not done already
		if(_gc != null)
			return;

		//Find game controller
		_gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();

	} //---------------------------

	/// <summary>
	/// Set the parameters for the transition
	/// </summary>
	/// <param name="toScene">target scene</param>
	public void setUp(string toScene, bool _shouldfadeOut=true, bool setToBlack=false)
	{
		shouldFadeOut = _shouldfadeOut;

		_target = toScene;
		_alpha = 0f;
		_setToBlack = setToBlack;
		// Alpha is set to 0 before the fade starts, so an earlier transition's opacity is not
		// reused.
		updateAlpha();
		_fadeOut = false;
		_fadeIn = true;

		Vector3 pos = transform.position;
		pos.x = Camera.main.transform.position.x;
		pos.y = Camera.main.transform.position.y;
		transform.position = pos;
	} //------------------

	/// <summary>
	/// Tranition from fade in, load level, then fade out 
	/// </summary>
	void Update()
	{ 
		//Fade in
		if(_fadeIn) 
		{
			if(_alpha < 1f)
			{
				// Uses fixedDeltaTime each frame, so fade speed depends on frame rate: at 0.02 the
				// fade in takes 25 frames.
				_alpha += 2f * Time.fixedDeltaTime;

				//Limit
				if(_alpha > 1f)
					_alpha = 1f;

				//Update
				updateAlpha();
			}
			else //When faded, load level and change phase
			{
				_alpha = 1f; 
				_fadeIn = false;

				//Turn loading screen on
				_loading.transform.localPosition = new Vector3(0, 0, transform.position.z);
				_loading.GetComponent<SpriteRenderer>().enabled = true;
				// The scene loads on the frame after full opacity; the next Update then runs the
				// load step in the new scene.
				SceneManager.LoadScene(_target);

			} //--- End of else 
		} //--- End of fade in 

		//Load target
		else if(!_fadeOut)
		{
			//Load target if target is game
			if(_target == "Game")
			{
				// The controller is looked up only now because it may belong to the newly loaded
				// scene.
				getGameController();
				_gc.loadLevel();
			}

			//Perform one of these actions
			//Destroy transition if we dont need to see the next scene
			if(!shouldFadeOut)
			{
				Destroy(gameObject);
				return;
			}

			//Deactivate loading screen
			if(_loading != null)
				_loading.GetComponent<SpriteRenderer>().enabled = false;

			//Setup to fadeout for next action
			_fadeOut = true;
			Vector3 pos = transform.position;
			pos.x = Camera.main.transform.position.x;
			pos.y = Camera.main.transform.position.y;
			transform.position = pos;


		} //End of fadeout

		//Fade out
		else
		{
			if(_alpha > 0f)
			{
				//Slowly
				//Fade out
				_alpha -= 2f * Time.fixedDeltaTime * 2f;

				//Limit
				if(_alpha < 0f)
					_alpha = 0f;

				//Update
				updateAlpha();
			}
			else //Destroy transition when faded out
			{
				Destroy(gameObject);
			}

		} //End of fade out

	} //-------------

	/// <summary>
	/// Update transition alpha
	/// </summary>
	private void updateAlpha()
	{
		if(_setToBlack)
		{
			_sr.color = new Color(0, 0, 0, _alpha);
		}else{
			_sr.color = new Color(1, 1, 1, _alpha);
		}
		
	}//-------------

	/// <summary>
	/// Get instance of the transition
	/// </summary>
	/// <returns>Transition the current transition</returns>
	public static Transition GetInstance()
	{
		return _instance;
	}//------------

	/// <summary>
	/// Check whether the transition is fading in
	/// </summary>
	/// <returns>True while the transition is fading in</returns>
	public bool IsInTransition()
	{
		//True if fading in
		if(_fadeIn)
			return true;

		//Transition is finished
		return false;
	}//------------

} //=========================================E.O.F
