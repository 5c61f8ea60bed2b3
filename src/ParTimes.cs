/*
 * Holds bronze, silver and gold par times per level in static lists filled by Start, and ranks a
 * completion time against them; level n is read at index n - 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParTimes : MonoBehaviour {

	public enum Award {

		BRONZE,
		SILVER,
		GOLD,
		NONE
	};

	public ParTimes(){}


	/// <summary>
	/// The capacity only presizes the list; indexing still needs Start to have added the entries.
	/// </summary>
	private static List<float> _bronzeTimes = new List<float>( GameController.totalNumLevels );
	private static List<float> _silverTimes = new List<float>( GameController.totalNumLevels );
	private static List<float> _goldTimes = new List<float>( GameController.totalNumLevels );

	// Use this for initialization
	void Start () {

		// setTimes ignores its level argument and appends, so these calls must stay in level
		// order; the lists are static, so each Start call appends another set.
		setTimes( 1, 35f, 25f, 20f );
		setTimes( 2, 30f, 18f, 12f );
		setTimes( 3, 30f, 20f, 16f );
		setTimes( 4, 50f, 30f, 20f );
		setTimes( 5, 45f, 30f, 24f );
		setTimes( 6, 60f, 44f, 34f );
		setTimes( 7, 50f, 38f, 25f );
		setTimes( 8, 75f, 60f, 47f );
		setTimes( 9, 45f, 33f, 26f );
		setTimes( 10, 60f, 40f, 25f );
		setTimes( 11, 40f, 30f, 26f );
		setTimes( 12, 60f, 43f, 33f );
		setTimes( 13, 60f, 40f, 30f );
		setTimes( 14, 120f, 90f, 69f );
		setTimes( 15, 50f, 33f, 23f );
		setTimes( 16, 60f, 42f, 32f );
		setTimes( 17, 70f, 45f, 31f );
		setTimes( 18, 80f, 60f, 52f );
		setTimes( 19, 70f, 45f, 27f );
		setTimes( 20, 45f, 30f, 20f );
		setTimes( 21, 60f, 40f, 27f );
		setTimes( 22, 66f, 46f, 34f );
		setTimes( 23, 60f, 40f, 30f );
		setTimes( 24, 60f, 45f, 36f );
		setTimes( 25, 90f, 80f, 75f );
		setTimes( 26, 60f, 45f, 32f );
		setTimes( 27, 90f, 76f, 66f );
		setTimes( 28, 120f, 105f, 92f );
		setTimes( 29, 70f, 60f, 45f );
		setTimes( 30, 80f, 60f, 42f );
		setTimes( 31, 120f, 108f, 98f );
		setTimes( 32, 75f, 60f, 50f );
		setTimes( 33, 120f, 97f, 87f );
		setTimes( 34, 90f, 65f, 51f );
		setTimes( 35, 64f, 54f, 48f );
		setTimes( 36, 75f, 65f, 60f );
		setTimes( 37, 90f, 70f, 50f );
		setTimes( 38, 130f, 100f, 85f );
		setTimes( 39, 90f, 50f, 32f );
		setTimes( 40, 70f, 55f, 45f );

	}

	private static void setTimes( int lvl, float bronzeTime, float silverTime, float goldTime ){

		_bronzeTimes.Add( bronzeTime );
		_silverTimes.Add( silverTime );
		_goldTimes.Add( goldTime );


	}


	public static Award GetAward( int lvl, float levelTime ){


		int listIndex = lvl - 1;

		// Gold, the smallest limit, is tested first, and a time equal to a limit earns it; for
		// level 1, 22 s misses gold at 20 but meets silver at 25, while 36 s exceeds bronze at 35
		// and gets NONE.
		if( levelTime <= _goldTimes[listIndex] ){
			return Award.GOLD;

		}
		else if( levelTime <= _silverTimes[listIndex] ){
			return Award.SILVER;

		}
		else if( levelTime <= _bronzeTimes[listIndex] ){
			return Award.BRONZE;

		}

		return Award.NONE;



	}


	public static float GetTime( int lvl, Award a ){

		int listIndex = lvl - 1;

		if( a == Award.BRONZE ){
			return _bronzeTimes[listIndex];
		}
		else if( a == Award.SILVER ){
			return _silverTimes[listIndex];
		}

		// Any other award, NONE included, returns the gold time.
		return _goldTimes[listIndex];


	}


	void Update () {
	
	}
}
