/*
 * A fading fragment: setUp places it, rotates it and gives it a constant velocity, and each frame
 * it drifts and loses alpha until it destroys itself.
 */
using UnityEngine;

public class DeathTriangle : MonoBehaviour 
{

	private SpriteRenderer _sr;
	private float _vx;
	private float _vy;
	private Vector3 _curPos;

	protected float _alpha = 1;

	// Use this for initialization
	void Start () 
	{
	}
	
	public void setUp(Vector3 pos, Vector2 vels, float angle) 
	{
		_sr = gameObject.GetComponent<Renderer> () as SpriteRenderer; 
		_sr.enabled = true;
		_alpha = 1;
		_sr.color = new Color (1, 1, 1, _alpha); 
		transform.position = pos;
		_curPos = pos;
		_vx = vels.x;
		_vy = vels.y;
		
		transform.rotation = Quaternion.Euler (0,0,angle);
	}

	void Update () 
	{
		
		if(!_sr.enabled)
		{
			return;
		}		
		


		_curPos = transform.position;
		_curPos.x += _vx * Time.deltaTime;
		_curPos.y += _vy * Time.deltaTime;
		transform.position = _curPos;
		
		if(_alpha > 0)
		{
			// Alpha falls by 2 per second, so the fragment fades out in about half a second before
			// it is destroyed.
			_alpha -= Time.deltaTime * 2;
			_sr.color = new Color (1, 1, 1, _alpha);  
		}
		else
		{
			Destroy(gameObject);
		}

	}
}
