using UnityEngine;

/// <summary>
/// Plain data. Scale defaults to (1, 1), meaning unscaled.
/// </summary>
public class TileData
{
	public string tileName;
	public int index;
	public int spriteIndex;
	public bool hasPath;
	public PathData pd;
	public Vector2 scale = new Vector2 (1, 1);
	public float angle;
	public bool canRepeat;
	public bool castShadow;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Also sets hasPath, so the path is flagged with no separate step.
	/// </summary>
	public void SetPathData(PathData pd_data) {
		pd = pd_data;
		hasPath = true;
	}
}
