using UnityEngine;
using System;

/// <summary>
/// Each getter reads the local clock afresh, so parts taken in separate calls may come from
/// different instants.
/// </summary>
public class TimeStamp : MonoBehaviour {
	
	//full Year
	public static int getYear(){
		DateTime now = DateTime.Now;
		return now.Year;
	}
	
	//the X month in the year
	public static int getMonth(){
		DateTime now = DateTime.Now;
		return now.Month;
	}
	
	//the X day of the month
	public static int getDay(){
		DateTime now = DateTime.Now;
		return now.Day;
	}
	
	//the X hour of the day
	public static int getHour(){
		DateTime now = DateTime.Now;
		return now.Hour;
	}

	//The X second
	public static int getSecond(){
		DateTime now = DateTime.Now;
		return now.Second;
	}

	//the X day of the year
	public static int getDayOfYear(){
		DateTime now = DateTime.Now;
		return now.DayOfYear;
	}

}
