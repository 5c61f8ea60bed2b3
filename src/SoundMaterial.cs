/*
 * Picks a contact material for this object when it starts. The choice is made from the object's
 * name and, for some tile names, from a sprite index taken from its Tile component. When an object
 * tagged Player then collides with it, the material is written into PlayerControl's static
 * materialInContact. Start must run before any collision. Until then, or when nothing matches, the
 * material stays NONE and collisions leave the player's value unchanged.
 */
using UnityEngine;

public class SoundMaterial : MonoBehaviour {

	public enum ContactMaterial {ROCK, WOOD, METAL, NONE};
	/// <summary>
	/// Stays NONE when no name or index branch in Start matches.
	/// </summary>
	ContactMaterial _contactMaterial = ContactMaterial.NONE;
	/// <summary>
	/// Public, so it can be set per object in the inspector; Start overwrites it only when a Tile
	/// component is present.
	/// </summary>
	public int spriteIndex;


	// Use this for initialization
	void Start () {

		Tile t = this.gameObject.GetComponent<Tile>();

		if(t != null){
			spriteIndex = t.index;
		}

		//TILE RECT
		if(this.gameObject.name == "tileRect"){
			// Any index other than 0, 1 or 2 leaves the material at NONE.
			if(spriteIndex == 0){
				_contactMaterial = ContactMaterial.ROCK;
			}else if(spriteIndex == 1){
				_contactMaterial = ContactMaterial.METAL;
			}else if(spriteIndex == 2){
				_contactMaterial = ContactMaterial.WOOD;
			}
		} else if(this.gameObject.name == "tilePoly"){ //TILE POLY
			_contactMaterial = ContactMaterial.ROCK;
		} else if(this.gameObject.name == "tileCurve"){ //TILE CURVE
			// Example: a tileCurve with spriteIndex 3 gets METAL, while index 10 matches no branch
			// and stays NONE.
			if(spriteIndex == 0 || spriteIndex == 1 || spriteIndex == 6 || spriteIndex == 7){
				_contactMaterial = ContactMaterial.ROCK;
			} else if(spriteIndex == 2 || spriteIndex == 3){
				_contactMaterial = ContactMaterial.METAL;
			} else if(spriteIndex == 4 || spriteIndex == 5 || spriteIndex == 8 || spriteIndex == 9) {
				_contactMaterial = ContactMaterial.WOOD;
			}
		} else if(this.gameObject.name == "tilePeg"){ //TILE PEG
			if(spriteIndex == 0 || spriteIndex == 1 || spriteIndex == 2|| spriteIndex == 9 || spriteIndex == 10 || spriteIndex == 11){
				_contactMaterial = ContactMaterial.ROCK;
			} else if(spriteIndex == 4 || spriteIndex == 3 || spriteIndex == 5){
				_contactMaterial = ContactMaterial.METAL;
			} else if(spriteIndex == 6 || spriteIndex == 7 || spriteIndex == 8 || spriteIndex == 12 || spriteIndex == 13 || spriteIndex == 14) {
				_contactMaterial = ContactMaterial.WOOD;
			}
		} else if(this.gameObject.name == "tileCorner") { //TILE CORNER
			// Branches are checked in order, so index 9 lands here as ROCK and index 8 as METAL
			// below; of the WOOD condition only 12 to 19 reach it.
			if((spriteIndex >= 0 && spriteIndex <= 5) || spriteIndex == 2 || spriteIndex == 9 || spriteIndex == 10 || spriteIndex == 11){
				_contactMaterial = ContactMaterial.ROCK;
			} else if(spriteIndex == 6 || spriteIndex == 7 || spriteIndex == 8){
				_contactMaterial = ContactMaterial.METAL;
			} else if((spriteIndex >= 9 && spriteIndex <= 19) || spriteIndex == 8 || spriteIndex == 12 || spriteIndex == 13 || spriteIndex == 14) {
				_contactMaterial = ContactMaterial.WOOD;
			}
		} else if(this.gameObject.name == "tileCrumble" || this.gameObject.name == "swell"){ //TILE CRUMBLE
			_contactMaterial = ContactMaterial.ROCK;
		} else if(this.gameObject.name == "tileOpp" || this.gameObject.name.StartsWith("stomp") || this.gameObject.name.StartsWith("Outer")){ //TILE OPP
			_contactMaterial = ContactMaterial.METAL;
		} else if(this.gameObject.name.StartsWith("Cross")){
			_contactMaterial = ContactMaterial.WOOD;
		} else if(this.gameObject.name == "slide" || this.gameObject.name == "openBox" || this.gameObject.name == "tileMove"){
			_contactMaterial = ContactMaterial.ROCK;
		}

	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		// The local enum and PlayerControl's enum are separate types, so each value is mapped by
		// its own branch rather than cast.
		if(coll.gameObject.tag == "Player" && _contactMaterial != ContactMaterial.NONE) {
			if(_contactMaterial == ContactMaterial.ROCK){
				// A static field shared by every instance, so the most recent player collision
				// decides the value.
				PlayerControl.materialInContact = PlayerControl.ContactMaterial.ROCK;
			} else if(_contactMaterial == ContactMaterial.METAL){
				PlayerControl.materialInContact = PlayerControl.ContactMaterial.METAL;
			} else if(_contactMaterial == ContactMaterial.WOOD){
				PlayerControl.materialInContact = PlayerControl.ContactMaterial.WOOD;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
