/*
 * Holds game-wide static values that any code can read and reassign at run time: state flags, the
 * current mode and map size, display and share texts with string.Format placeholders, web
 * endpoints, and a Unix-seconds clock. The ad load callbacks in AdmobManager write LOADED_AD.
 * SettingController reads GAME_MODE to build its per-mode storage keys and CURRENT_TIMESTAMP to
 * time its cooldowns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Constant
{
	#region Constants
	public static Dictionary<string, object> MORE_APP_DATA;

	public static bool PROCESS_OUT_APP = false;
	/// <summary>
	/// Set true by a banner's load callback and false by its load-failure callback, so it reflects
	/// the most recent banner load result.
	/// </summary>
	public static bool LOADED_AD = false;
	public static bool WAIT_POPUP = false;
	public static string TITLE_FONT = "fonts/OpenSans-Regular";
	public static string CONTENT_FONT = "fonts/OpenSans-Light";
	public static string GAME_NAME = "Water Connect";
	public static string GAME_ALIAS = "water-connect";
	public static string GAME_HASH_TAG = "water_connect";
	public static string GAME_STORE_URL = "http://www.studio.example/games/water-connect"; 

	public static int NUMBER_PLAY = 0;
	public static int UNBLOCK_MODE = 5;
	/// <summary>
	/// SettingController formats this into every map progress key, so changing it switches all
	/// level and perfect lookups to another mode's saved data.
	/// </summary>
	public static int GAME_MODE = 0;
	public static int MAP_SIZE = 5; 
	/// <summary>
	/// Takes two placeholders and MAP_CURRENT_BRIDGE takes one, so callers must pass matching
	/// string.Format arguments.
	/// </summary>
	public static string MAP_CURRENT_DATA = "MAP_{0}_{1}_DATA";
	public static string MAP_CURRENT_BRIDGE = "MAP_{0}_BRIDGE";


	public static string RATE_TITLE = "Enjoy {0}";
	public static string RATE_EXTRA_TITLE = "5 Extra Hints!";
	public static string RATE_MESSAGE = "If you enjoy using {0}, would you mind taking a minute to rate it? Thanks!";
	public static string RATE_EXTRA_MESSAGE = "Would you like to get '5 Hints' for FREE? Please rate us with five stars!";
	public static string RATE_EXTRA_COMPLETE = "You receive 5 Extra Hints.";
	public static string IAP_SUCCESS_TITLE = "Purchase Successful";
	public static string IAP_SUCCESS_MESSAGE = "{0} has been successfully purchased!"; 	
	public static string IAP_FAILED_TITLE = "Purchase Failed";
	public static string IAP_FAILED_MESSAGE = "We wasn't able to complete your purchase. Please try later.";
	
	/// <summary>
	/// Three placeholders; {1} sits right after '#', so it should be a hashtag-safe word such as
	/// GAME_HASH_TAG.
	/// </summary>
	public static string SHARE_MESSAGE = "LOL! Let's play {0} with me. So fun. ^^ #{1} {2}";
	public static string COMPLETE_PERFECT = "Perfect!";
	public static string COMPLETE_LEVEL = "Completed!";

	public static string COMPLETE_PERFECT_MSG = "You completed the level in {0} moves.";
	public static string COMPLETE_LEVEL_MSG = "You completed the level in {0} moves.";

	public static string MY_DOMAIN = "http://www.studio.example/";
	/// <summary>
	/// Static initializers run in textual order, so MY_DOMAIN must stay declared above these two or
	/// they would be built from null.
	/// </summary>
	public static string API_MORE_APP = MY_DOMAIN + "more_app/v2";
	public static string API_LEADERBOARD = MY_DOMAIN + "api/leaderboard/";

	public static string TELBEREN_SOFT_PAGE_URL = "https://www.facebook.com/100000000000001/";
	public static string TELBEREN_SOFT_PAGE_URI = "fb://profile/100000000000001/";

	public static string TORVARIX_PAGE_URL = "https://www.facebook.com/100000000000002/";
	public static string TORVARIX_PAGE_URI = "fb://profile/100000000000002/";

	public static string RATE_APP_URL = "https://play.google.com/store/apps/details?id=com.examplestudio.ballz";
	public static string MORE_APPS_URL = "https://play.google.com/store/apps/developer?id=ExampleStudio";
	#endregion
	#region Properties

	public static int CURRENT_TIMESTAMP
	{
		get
		{
			// Whole seconds since 1970-01-01 UTC; the cast to int drops the fractional part, so
			// two reads within the same second return equal values.
			return (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
		}
	}
	#endregion
}
