/*
 * Holds constant leaderboard identifiers for four endless levels; StartManager passes the level 1
 * identifier when it loads scores before opening the leaderboard screen.
 */
using UnityEngine; 
 
public static class GPGSIds { 
	public const string leaderboard_level_1_endless = "LEADERBOARD_ID_LEVEL_1_ENDLESS"; // GPGSIds.leaderboard_level_1_endless 
	public const string leaderboard_level_2_endless = "LEADERBOARD_ID_LEVEL_2_ENDLESS"; // GPGSIds.leaderboard_level_2_endless 
	public const string leaderboard_level_3_endless = "LEADERBOARD_ID_LEVEL_3_ENDLESS"; // GPGSIds.leaderboard_level_3_endless 
	public const string leaderboard_level_4_endless = "LEADERBOARD_ID_LEVEL_4_ENDLESS"; // GPGSIds.leaderboard_level_4_endless 
} 
