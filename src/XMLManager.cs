/*
 * Loads level XML and parses the compact strings stored in it. getLevelXML first tries a file in a
 * levels folder beside the data folder, but only on the Windows standalone player. Otherwise, or
 * if that read fails, it loads the level from Resources. DecompressXMLString expands a
 * comma-separated, run-length-encoded tile list into TileData entries, each carrying its position
 * in the flattened grid. ExtractPathData turns ">"-separated integer pairs into grid coordinates
 * centred on the level, with y flipped.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class XMLManager : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	public static XmlDocument getLevelXML(int level){
		// Becomes false on any other platform or when the file read reports an error, which
		// triggers the Resources fallback.
		bool localXML = true;

		XmlDocument xmlDoc = new XmlDocument();
		// A null resolver keeps the parser from fetching external entities or DTDs.
		xmlDoc.XmlResolver = null;

		if( Application.platform == RuntimePlatform.WindowsPlayer){
			string overridePath = "file://" + Application.dataPath + "/../levels/level" + level +".xml";
			
			WWW www = new WWW(overridePath);
			// WWW loads asynchronously; this loop polls until it finishes so the method can return
			// a filled document synchronously.
			while (!www.isDone) {
				
			}
			if (www.error == null) {
				xmlDoc.LoadXml(www.text);
			}else{
				localXML = false;
			}
			www.Dispose();
		}else{ localXML = false;}

		if(!localXML) {

			// Resources paths take no extension, so level 3 becomes "levels/level3".
			string path = "levels/level" + level;
			TextAsset resXML = (TextAsset) Resources.Load(path, typeof(TextAsset));
			xmlDoc.LoadXml(resXML.text);
		}

		return xmlDoc;
	}

	public static List<TileData> DecompressXMLString(string layerXML){

		List<TileData> tempTileDatas = new List<TileData>();

		// Each entry has the form "token" or "token:count". A token is "-" for an empty cell, or
		// "[quadrant$]name[_index[Xrotation]]".
		string[] tilesArray = layerXML.Split(","[0]);
		int posCounter = 0;
		for(int i = 0; i < tilesArray.Length; i++){
			string[] levelArray = tilesArray[i].Split(":"[0]);

			//check if this is a debug object. no debug objects in the scene
			if(levelArray[0].StartsWith("debug")){
				// Skipped before posCounter advances, so debug entries occupy no grid position.
				continue;
			}

			//get the count. if there is no count then it is count of 1
			int count = 0;
			if(levelArray.Length > 1){
				// Example: "tileRect_2:3" adds three identical tiles at three consecutive
				// positions.
				count = int.Parse(levelArray[1]);
			}else{
				count = 1;
			}

			for(int j = 0; j < count; j++){
				string tileXMLString = levelArray[0];

				// Empty cells create no TileData but still advance posCounter below.
				if(tileXMLString != "-"){
					TileData tileData = new TileData();
					
					//check for expanded info
					string[] tileParts = tileXMLString.Split("_"[0]);
					
					int spriteIndex = 0;
					if(tileParts.Length > 1){
						// Example: "_4X2" gives spriteIndex 4 and angle -180; a rotation code
						// outside 1 to 3 leaves the angle at its default.
						string[] t = tileParts[1].Split("X"[0]);
						if(t.Length > 1) {
							spriteIndex = int.Parse(t[0]);
							if(t[1] == "1"){
								tileData.angle = -90.0f;
							}else if(t[1] == "2"){
								tileData.angle = -180.0f;
							}else if(t[1] == "3"){
								tileData.angle = 90.0f;
							}
						}else{
							spriteIndex = int.Parse(tileParts[1]);
						}
					}

					string[] scaleArray = tileParts[0].Split("$"[0]);

					// A quadrant prefix such as "np" sets a mirroring scale of (-1, 1); "pp" or
					// any other code leaves scale at its default.
					if(scaleArray.Length > 1) {
						tileData.tileName = scaleArray[1];
						
						//quadrant
						if(scaleArray[0] == "nn"){
							tileData.scale = new Vector2(-1, -1);

						}else if(scaleArray[0] == "np"){
							tileData.scale = new Vector2(-1, 1);

						}else if(scaleArray[0] == "pn"){
							tileData.scale = new Vector2(1, -1);

						}
					}else{
						tileData.tileName = tileParts[0];
					}
					
					//store the tile index number
					tileData.index = posCounter;
					tileData.spriteIndex = spriteIndex;
					
					//check if tile can repeat
					if(tileData.tileName == "t" || tileData.tileName == "tileRect"){
						tileData.canRepeat = true;
					}else if(tileData.tileName == "scaff"){
						if(tileData.spriteIndex == 1){
							tileData.canRepeat = true;
						}
					} else if(tileData.tileName == "bgDarkTile" && tileData.spriteIndex == 5){
						tileData.canRepeat = true;
					}

					if(tileData.tileName == "tileRect" || tileData.tileName == "tilePoly" || 
					   tileData.tileName == "tileCurve" || tileData.tileName.StartsWith("tileCorner") ||
					   tileData.tileName == "tilePeg" ||  tileData.tileName == "tileMove" ||
					   tileData.tileName.StartsWith("spike") || tileData.tileName.StartsWith("axe") || tileData.tileName.StartsWith("stomp")){
						tileData.castShadow = true;
					}
					
					tempTileDatas.Add(tileData);
				}
				

				//convert to level2d location
				posCounter++;

			}
		}
		return tempTileDatas;
	}

	/// <summary>
	/// Example with numCols 10, numRows 8 and pair "7,3": col = ceil(7 - 5) = 2 and row = ceil(3 -
	/// 4) = -1, stored as (2, 1) after the y flip.
	/// </summary>
	public static PathData ExtractPathData(string str, float numCols, float numRows){
		PathData data = new PathData();

		string[] vectors = str.Split(">"[0]);
		for(var i = 0; i < vectors.Length; i++){
			string[] vecData = vectors[i].Split(","[0]);
			
			// Each segment must hold two comma-separated integers.
			Vector2 v = new Vector2(int.Parse(vecData[0]), int.Parse(vecData[1]));
			
			int col = Mathf.CeilToInt(v.x - numCols/2);
			int row = Mathf.CeilToInt(v.y - numRows/2);
			
			v.x = col;
			v.y = -row;
			
			data.AddVector(v);
		}
		return data;
	}
    
}
