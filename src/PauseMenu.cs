/*
 * Centres the menu on the camera's x and y, keeping its own depth.
 */
using UnityEngine;

public class PauseMenu : BasicUI 
{
	
void Start () 
{
	Vector3 pos = transform.position;
	pos.x =Camera.main.transform.position.x;
	pos.y =Camera.main.transform.position.y;
	transform.position = pos;
}


void Update () 
{

}



}
