/*
 * Holds the identifier constant for the score leaderboard.
 */
using UnityEngine;

public static class GPGSIds {
	
	public const string leaderboard_score = "YOUR_LEADERBOARD_ID"; //Score


}
