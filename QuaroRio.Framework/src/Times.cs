// @description:
// Miscellaneous, time services.
using System;

namespace QuaroRio{
public class Times{
	/**
	 * Returns seconds since midnight, January 1, 1970.
	 */
	public static int Now(){
		// Uses local clock time rather than UTC, and the int cast drops any fractional seconds.
		return (int)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
	}

	public static int Seconds(int count=1){
		return count;
	}
	public static int Minutes(int count=1){
		return count * 60;
	}
	public static int Hours(int count=1){
		return count * 60 * 60;
	}
	public static int Days(int count=1){
		return count * 60 * 60 * 24;
	}
	/**
 	 * Returns whether the time elapsed since the stored timestamp exceeds the given count.
 	 */
	public static bool SecondsElapsedSince(string key, int count=1){
		// The stored value is read from Storage under key, and the comparison is strict, so
		// exactly count seconds elapsed gives false.
		return (Now() - Storage.GetInt(key)) > Seconds(count);
	}
	public static bool MinutesElapsedSince(string key, int count=1){
		return (Now() - Storage.GetInt(key)) > Minutes(count);
	}
	public static bool HoursElapsedSince(string key, int count=1){
		return (Now() - Storage.GetInt(key)) > Hours(count);
	}
	public static bool DaysElapsedSince(string key, int count=1){
		return (Now() - Storage.GetInt(key)) > Days(count);
	}
	public static bool DaysWithinSince(string key, int count=1){
		return (Now() - Storage.GetInt(key)) < Days(count);
	}
	public static int SecondsLeft(int value){
		// For 3725 seconds remaining: HoursLeft is 1, MinutesLeft is (3725 - 3600) / 60 = 2, and
		// this returns 3725 - 120 - 3600 = 5.
		return value - Now() - Minutes(MinutesLeft(value)) - Hours(HoursLeft(value));
	}
	public static int MinutesLeft(int value){
		return (value - Now() - Hours(HoursLeft(value))) / 60;
	}
	public static int HoursLeft(int value){
		return (value - Now()) / 60 / 60;
	}
	public static string Decorate(int value){
		// Pads single digits to two characters, so 7 becomes "07" while 12 stays "12".
		if (value < 10){
			return "0" + value;
		}
		return string.Empty + value;
	}
}
}
