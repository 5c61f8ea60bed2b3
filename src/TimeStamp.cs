using UnityEngine;
using System;

/// <summary>
/// Each getter reads the local clock afresh, so parts taken in separate calls may come from
/// different instants.
/// </summary>
public class TimeStamp : MonoBehaviour {
	
	//full Year
	public static int getYear(){
		return DateTime.Now.Year;
	}
	
	//the X month in the year
	public static int getMonth(){
		return DateTime.Now.Month;
	}
	
	//the X day of the month
	public static int getDay(){
		return DateTime.Now.Day;
	}
	
	//the X hour of the day
	public static int getHour(){
		return DateTime.Now.Hour;
	}

	//The X second
	public static int getSecond(){
		return DateTime.Now.Second;
	}

	//the X day of the year
	public static int getDayOfYear(){
		return DateTime.Now.DayOfYear;
	}

}
