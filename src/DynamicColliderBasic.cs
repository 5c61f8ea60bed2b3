/*
 * Base for collider components: holds outline vertices and an empty toggle hook.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicColliderBasic : BasicObject 
{

	protected List<Vector2> _verticies = new List<Vector2>();

	public virtual void toggleCollider(bool b)
	{
		
	}
}
