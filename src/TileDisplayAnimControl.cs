/*
 * Loops the sprites of the sibling TileDisplay at fps frames per second, advancing one frame for
 * each 1/fps of game time that passes.
 */
using UnityEngine;



public class TileDisplayAnimControl : MonoBehaviour {
	public int fps = 10;
	
	private SpriteRenderer _sr;
	private TileDisplay _td;
	private int _spriteIndex;
	private	float _fGap;
	private float _t;
	
	
	// Use this for initialization
	void Start () {
		_sr = gameObject.GetComponent<SpriteRenderer>();
		_td = gameObject.GetComponent<TileDisplay>();
		_fGap = 1f/fps;
		_t =_fGap;
	}
	
	// Update is called once per frame
	void Update () {
		frameDisplay();
	}



	
	private void frameDisplay(){
		bool changeSprite = false;
		_t -= Time.deltaTime;
		// Catches up on long frames: each full gap consumed adds one frame, and the index goes
		// back to 0 once it passes the last sprite.
		while(_t<0){
			_t +=_fGap;	
			_spriteIndex++;
			changeSprite = true;
		}		
		if(_spriteIndex >= _td.sprites.Length){
			_spriteIndex = 0;
		}
		if(changeSprite){
			_sr.sprite = _td.sprites[_spriteIndex];			
		}
	}
	
	
}
