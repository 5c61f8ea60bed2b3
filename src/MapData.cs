/*
 * Plain data record of a name, index, angle and position.
 */
using UnityEngine;

public class MapData {


	public string name;
	public int index;
	public float angle;
	public Vector3 pos;
	


	void Start () {
	
	}
	
	void Update () {
	
	}
}
