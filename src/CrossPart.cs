/*
 * Shows the sprite at the given index and resizes the object's existing BoxCollider2D to that
 * sprite's bounds.
 */
using UnityEngine;

public class CrossPart : BasicObject 
{

	public Sprite [] sprites;
	
	public void setUp(int spriteIndex)
	{
		_sr.sprite = sprites[spriteIndex];
		getSpriteSize();
		// The size must be read first, because the collider copies width and height.
		setCollder();	
	}
	
	private void getSpriteSize()
	{
		width = _sr.sprite.bounds.size.x;
		height = _sr.sprite.bounds.size.y;
	}

	private void setCollder()
	{
		BoxCollider2D col = gameObject.GetComponent<BoxCollider2D>();
		Vector2 newSize = col.size;
		newSize.x = width;
		newSize.y = height;
		col.size = newSize;
	}
	
}
