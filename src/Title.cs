using UnityEngine;

public class Title : BasicUI
{
	private GameController _gc;

	// Use this for initialization
	void Start () 
	{
		GameObject gameController = GameObject.FindWithTag("GameController");
		if(gameController != null)
		{
			_gc = gameController.GetComponent<GameController>();
			// Marks the controller as on the title menu as soon as the title screen starts.
			_gc.state = _gc.TITLE_MENU;
		}

		// If no GameController is tagged, _gc is still null here and this call throws.
		_gc.playGUISFX();
	} //---------------------
	
	// Update is called once per frame
	void Update () 
	{
		
	} //------------
}
