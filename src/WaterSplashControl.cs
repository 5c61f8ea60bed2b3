/*
 * Plays a splash animation once and destroys itself at the end. While the water is lowering, it
 * stays two units below the current water level.
 */
using UnityEngine;

public class WaterSplashControl : BasicAnim {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(WaterControl.lowering){			
			Vector3 tempV3 = transform.position;
			tempV3.y = WaterControl.curY - 2;
			transform.position = tempV3;
		}

		bool changeSprite = false;
		_t -= Time.deltaTime;
		while(_t<0){
			_t +=_fGap;
			_index++;
			changeSprite = true;
		}		
		if(_index >= sprites.Length){
			_index = 0;
			animComplete = true;
			Destroy(this.gameObject);
		}
		if(changeSprite){
			_sr.sprite = sprites[_index];			
		}

	}
	
}
