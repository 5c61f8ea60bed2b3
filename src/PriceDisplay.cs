/*
 * Spells the premium price under a purchase button, using digit and letter glyph objects. Start
 * removes the display when ads are already removed. When no price is known, Start shows a cover
 * sprite and marks the parent button unavailable. Otherwise setDigits lays the glyphs left to
 * right and pulls the row left if it runs past 0.75 units.
 */
using UnityEngine;
using System.Collections.Generic;

public class PriceDisplay : MonoBehaviour 
{

public Sprite cover;

public GameObject CharPF;
public GameObject DigitPF;

List<GameObject> _gos = new List<GameObject>();

Vector3 _ls;

Color32 _normColour = new Color32(164,0,67,255); //A4 0
Color32 _overColour = new Color32(242,192,20,255); //gold

void Start () 
{
    if( AdsManager.instance.AreAdsRemoved() )
    {
        Destroy(this.gameObject);
        return;
    }

    //disable Price if string is empty
    if( GameController.premiumPrice == string.Empty )
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = cover;

        Vector3 p = transform.localPosition;
        p.x = 0;
        p.y = 0;
        transform.localPosition = p;

        // Needs a parent that holds a BasicButton.
        transform.parent.gameObject.GetComponent<BasicButton>().unavailable= true;
    }
    else
    {
        setDigits();
    }
}

void setUp(Vector2 pos)
{
    Vector3 p = transform.localPosition;
    p.x = pos.x;
    p.y = pos.y;
}

void setDigits()
{
    string price = GameController.premiumPrice;
    
    float startPosX = 0;
    float spacer = 0.02f;
    
    for(int i = 0; i < price.Length ; i++)
    {
        // A space adds only the 0.02 spacer, with no glyph.
        if( price[i] == ' ' )
        {
            //skip and apply spacer
        }
        else
        {
            GameObject go;
            
            char c = price[i];
                
            if( charIsNumber(c))
            {
                go = Instantiate (DigitPF);
               
                NumberFrame nf = go.GetComponent<NumberFrame>();
                    
                int digit = int.Parse(c.ToString());
                
                nf.useLargeFont = false;
                nf.show( digit );
            }
            else
            {
                go = Instantiate (CharPF);
                
                LetterFrame lf = go.GetComponent<LetterFrame>();
                
                lf.useLargeFont = false;
                lf.showChar( c.ToString() );
            }
                
            go.GetComponent<SpriteRenderer>().color = _normColour;

            // The glyph moves to this object's position before parenting, so its local y and z
            // start at zero and only x needs setting.
            go.transform.position = transform.position;
            
            //add to parent
            go.transform.parent = gameObject.transform;
        
            
            Vector3 pos = go.transform.localPosition;
            pos.x = startPosX;
            go.transform.localPosition = pos;
            
            _gos.Add(go);
            
            startPosX += go.GetComponent<SpriteRenderer>().sprite.bounds.size.x  ;
        }
        
        startPosX += spacer;
    }

    
    // A row wider than 0.75 moves left by the excess. For example, a width of 0.9 shifts it 0.15,
    // so its end stays at 0.75.
    if( startPosX > .75f )
    {
        float delta = startPosX - 0.75f;
        Vector3 lp = transform.localPosition;
        lp.x -= delta;
        transform.localPosition = lp;
    }

}


bool charIsNumber(char c)
{
    // Only the ASCII digits count; any other character, such as a currency sign, goes to
    // LetterFrame.
    if(  c == '0' || 
         c == '1' ||
         c == '2' ||
         c == '3' ||
         c == '4' ||
         c == '5' ||
         c == '6' ||
         c == '7' ||
         c == '8' ||
         c == '9'
    )
    {
        return true;
    }
    
    return false;
}


void Update () 
{
}

}
