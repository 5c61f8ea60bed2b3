using UnityEngine;

/// <summary>
/// Shows one character from a small or large font; the letter counterpart of NumberFrame. A
/// character the fonts do not hold keeps the sprite it has.
/// </summary>
public class LetterFrame : MonoBehaviour 
{
	/// <summary>
	/// The characters the fonts hold, in the fonts' order.
	/// </summary>
	public string characters;
	public Sprite[] smallFont;
	public Sprite[] largeFont;
	public bool useLargeFont;

	SpriteRenderer _sr;

	void Awake ()
	{
		_sr = GetComponent<SpriteRenderer>();
	}

	public void showChar(string c)
	{
		Sprite[] font = useLargeFont ? largeFont : smallFont;
		int i = characters.IndexOf(c);
		if(i >= 0 && i < font.Length)
		{
			_sr.sprite = font[i];
		}
	}
}
