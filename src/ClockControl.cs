using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a time as minutes and seconds with NumberFrame digits, coloured by its award, or white when
/// beWhite is set. A time of 0, a level never finished, shows no digits.
/// </summary>
public class ClockControl : MonoBehaviour 
{
	public GameObject DigitPF;
	public bool beWhite;

	private List<GameObject> _digits = new List<GameObject>();
	private Color32 _colour = new Color32(164,0,67,255);

	/// <summary>
	/// Called before Start; the colour is applied in Start, after beWhite is known.
	/// </summary>
	public void setUp(float time, GameController.Award award)
	{
		if(award == GameController.Award.GOLD)
		{
			_colour = new Color32(242, 192, 20, 255);
		}
		else if(award == GameController.Award.SILVER)
		{
			_colour = new Color32(207, 180, 194, 255);
		}
		else if(award == GameController.Award.BRONZE)
		{
			_colour = new Color32(240, 141, 0, 255);
		}

		if(time <= 0)
		{
			return;
		}

		// Minutes only go up to 9, as on the in-game timer.
		int total = Mathf.Min(599, Mathf.FloorToInt(time));
		int[] shown = { total / 60, (total % 60) / 10, total % 10 };
		float[] xs = { -0.16f, 0.04f, 0.17f };

		for(int d = 0; d < shown.Length; d++)
		{
			GameObject digit = Instantiate(DigitPF);
			digit.GetComponent<NumberFrame>().show(shown[d]);
			digit.transform.position = transform.position;
			digit.transform.parent = gameObject.transform;
			digit.transform.localPosition = new Vector3(xs[d], 0, 0);
			_digits.Add(digit);
		}
	}

	void Start () 
	{
		Color32 c = beWhite ? new Color32(255, 255, 255, 255) : _colour;
		GetComponent<SpriteRenderer>().color = c;
		foreach(GameObject digit in _digits)
		{
			digit.GetComponent<SpriteRenderer>().color = c;
		}
	}
}
