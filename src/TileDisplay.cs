using UnityEngine;

/// <summary>
/// Sprite tile that is placed by its top-left corner and plays a rustle sound when the player
/// brushes through foliage.
/// </summary>
public class TileDisplay : BasicObject
{
	public Sprite[] sprites;
	protected float _halfWidth = 0;
	protected float _halfHeight = 0;


	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// pos is the tile's top-left corner; spriteIndex must be inside sprites. Scale and rotation
	/// are applied only when they differ from the defaults.
	/// </summary>
	public void setUp(Vector3 pos, int spriteIndex, 
	                  float xScale = 1, float yScale = 1,
	                  float rot = 0){
		_curPos = pos;
		transform.position = _curPos;
		_sr.sprite = sprites[spriteIndex];
		
		// Must run after the sprite is assigned, because the offset comes from the sprite's
		// bounds.
		translateStartPosition(); //see it's function below

		//Scale - mirror and resize:
		if(xScale != 1){
			scaleX(xScale);
		}
		if(yScale != 1){
			scaleY(yScale);
		}
		if(rot != 0){
			transform.rotation = Quaternion.Euler( 0, 0, rot);
		}
	}


	protected void translateStartPosition(){
		// Size is measured once; a later setUp with a different sprite keeps the first size.
		if(_halfWidth == 0){						//if the flag has not been instantiated
			getSpriteSize ();						//find the height/width of the sprite			
		}
		
		Vector3 tempV3 = transform.position;
		// Shifts from the top-left corner to the centre, e.g. a 4x2 sprite moves by (+2, -1).
		tempV3.x += _halfWidth;
		tempV3.y -= _halfHeight;

		transform.position = tempV3;	//set the position
	}

	
	protected void getSpriteSize(){
		Vector3 tempVec = _sr.sprite.bounds.size;
		base.width = tempVec.x;
		base.height = tempVec.y;
		_halfWidth = width * 0.5f;
		_halfHeight = height * 0.5f;
	}

	// Update is called once per frame
	void Update () {
	
	}


	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Player" && gameObject.name.StartsWith("foli")){
			int r = Utils.randomDistribution(1,2,1);
			// Half height above 2 world units counts as large foliage and gets the louder rustle.
			if(_halfHeight > 2){	//large tree/foliage
				if(r == 1){
					SoundManager.PlaySFX(SoundManager.SFXTypes.rustle_1, 0.2f, Utils.varyPitch()-0.05f, false, true);
				}else{
					SoundManager.PlaySFX(SoundManager.SFXTypes.rustle_2, 0.2f, Utils.varyPitch()-0.05f, false, true);
				}
			}else{
				if(r == 1){					//small foliage
					SoundManager.PlaySFX(SoundManager.SFXTypes.rustle_small_1, 0.1f, Utils.varyPitch()-0.05f, false, true);
				}else{
					SoundManager.PlaySFX(SoundManager.SFXTypes.rustle_small_2, 0.1f, Utils.varyPitch()-0.05f, false, true);
				}
			}
		}
	}


}
