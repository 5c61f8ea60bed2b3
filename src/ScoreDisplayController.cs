/*
 * Shows a number of up to three digits near the bottom of the screen, with a shrinking bounce on
 * request. Start builds three digit slots and lays out numToDisplay, then clears the slots and
 * resets x to 0, so nothing shows until displayInt is called again. displayInt places each digit
 * after the last one, and centerDigits shifts the row so its middle sits at the object's origin.
 */
using UnityEngine;


public class ScoreDisplayController : MonoBehaviour 
{
	GameObject _ball;

	public GameObject digitPF;

	GameObject[] _digits;
	public bool useLargeFont;
	
	public int numToDisplay;
	float _spacer = 0.02f;
	
	float _alpha;
	
	bool _fadeIn;
	bool _fadeOut;
	
	Vector3 relativePos;
	
	float _btmEdge;
    
	float _numsTotalwidth;
    
	void Start () 
	{
		_alpha = 1;
		
		addDigits();
		
		displayInt(numToDisplay);
		
		resetDisplay();
        
		Vector3 viewportPoint = Camera.main.ViewportToWorldPoint( new Vector3(0, 0, 0));
		_btmEdge = viewportPoint.y;
		
		//auto position
		Vector3 p=   transform.position;
		// Sets y to 70% of the bottom edge's y: with a bottom edge of -2.84, the row sits at
		// -1.988.
		p.y = _btmEdge + (_btmEdge * -0.3f) ;
		transform.position = p;
	}
	
	void addDigits()
	{
		_digits = new GameObject[3];
		
		float Xpos = -_spacer;
		
		for(int i = 0; i < _digits.Length; i++)
		{
			
			Vector3 pos = new Vector3(Xpos,0,0);
			
			GameObject go = Instantiate(digitPF);
			
			go.transform.parent = gameObject.transform;
			
			go.transform.localPosition = pos;
			
			go.GetComponent<NumberFrame>().useLargeFont = useLargeFont;
			
			SpriteRenderer sr =  ( go.GetComponent("SpriteRenderer") as SpriteRenderer );
			sr.color = new Color(1,1,1,_alpha);
			
			_digits[i] = go;
            
			Xpos += _spacer;
		}
		
	}
	
	public void displayInt(int score)
	{
		string val = score.ToString();
		
		int length = val.Length;
		
		float startPosX = 0;
        
		_numsTotalwidth = -_spacer;
        
		for(int i = 0; i < length; i++)
		{
			// Subtracting 48, the character code of '0', turns a digit character into its value.
			int index = val[i]-48;
					
			//go is a single digit
			GameObject go = _digits[i];
			
			NumberFrame nf = go.GetComponent<NumberFrame>();
			
			nf.show(index);
			
			Vector3 pos = go.transform.localPosition;
			
			float digitWith = go.GetComponent<Renderer>().bounds.size.x;
			
			float halfWidth = digitWith*0.5f;
			
			// Each digit's centre sits half its width past the previous right edge plus the 0.02
			// gap. Two digits 0.3 wide land at 0.15 and 0.47, giving a total width of 0.62, and
			// centring moves them to -0.16 and 0.16.
			startPosX += halfWidth;;
			
            _numsTotalwidth += digitWith + _spacer;
			
			pos.x = startPosX;
			go.transform.localPosition = pos;
			
			startPosX += _spacer + halfWidth;
		}
		
		centerDigits();
	}
	
	void centerDigits()
	{
        
		float centerValue = _numsTotalwidth*0.5f;
		
		// Every slot shifts, whether it is shown or not.
		for(int i = 0; i < _digits.Length; i++)
		{
			GameObject go = _digits[i];
			
			Vector3 pos = go.transform.localPosition;
			
			pos.x -= centerValue;
			go.transform.localPosition = pos;
		}
	}
	
	public void resetDisplay()
	{		
		for(int i = 0; i < _digits.Length; i++)
		{
			GameObject go = _digits[i];
			
			NumberFrame nf = go.GetComponent<NumberFrame>();
			nf.clear();
		}
		
		Vector3 p = transform.position;
		p.x = 0;
		transform.position = p;
	}
	
	void Update () 
	{
		
		
		scaleManager();
		
	}
	
	
	void updateAlpha()
	{	
		for(int i = 0; i < _digits.Length; i++)
		{
			GameObject go = _digits[i];
			
			SpriteRenderer sr =  ( go.GetComponent("SpriteRenderer") as SpriteRenderer );
			sr.color = new Color(1,1,1,_alpha);
		}
		
	}
	
	public void hideScore()
	{
		_fadeIn = false;
		_fadeOut = false;
		
		// Hides the digits at once and stops any fade in progress.
		_alpha = 0;
		updateAlpha();
	}
	
	
	public void fadeIn()
	{
		_fadeIn = true;
		_fadeOut= false;
	}
	
	public void fadeOut()
	{
		_fadeOut = true;
		_fadeIn= false;
	}



    float _scale = 1;

    public void scaleUpBounce()
    {
        // Shrinking 2% a frame, the 1.3 scale returns to 1 after 13 frames; z stays 1.
        _scale = 1.3f;
        Vector3 sc = new Vector3(_scale,_scale,1);
        gameObject.transform.localScale = sc;
    }
    
    void scaleManager()
    {
        if( _scale > 1 )
        {
            _scale *= .98f;
            
            if( _scale < 1 )
            {
                _scale = 1;
            }
            
            Vector3 sc = new Vector3(_scale,_scale,1);
            gameObject.transform.localScale = sc;
        }
    }
	
}
