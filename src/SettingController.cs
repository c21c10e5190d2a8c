/*
 * Saves player settings and progress in PlayerPrefs through static properties. Boolean flags are
 * stored as the mere presence of a key. Cooldown properties ignore the assigned value and store
 * the current Constant.CURRENT_TIMESTAMP, and their getters compare elapsed seconds against a
 * fixed limit. Map level and perfect counts use keys formatted from a mode and a map size, taking
 * the mode from Constant.GAME_MODE except in TOTAL_LEVEL.
 */
using UnityEngine;

public class SettingController
{
    #region Constants
	/// <summary>
	/// SCORE adds this on write and subtracts it on read; a score of 10 is stored as 65 and read
	/// back as 10.
	/// </summary>
	static int VIRTUAL_NUMBER = 55;

    static string FIRST_USE_KEY = "FIRST_USE_KEY";
    static string RATE_REQUEST_KEY = "RATE_REQUEST_KEY";
    static string SCORE_KEY = "SCORE_KEY";
    static string GAME_COIN_KEY = "GAME_COIN_KEY";
    static string SOUND_STATE_KEY = "SOUND_STATE_KEY";
    static string RATED_KEY = "RATED_KEY";
    static string NOADS_KEY = "NOADS_KEY";
    static string CAN_MORE_ACTION_KEY = "CAN_MORE_ACTION_KEY";
    static string HINT_NUMBER_KEY = "HINT_NUMBER_KEY";
    static string MAP_PERFECT_KEY = "MAP_{0}_{1}_PERFECT";
    /// <summary>
    /// Formatted with mode then size; mode 0, size 5 gives "MAP_0_5_LEVEL_KEY".
    /// </summary>
    static string MAP_LEVEL_KEY = "MAP_{0}_{1}_LEVEL_KEY";
    static string RW_GOT_HOUR_KEY = "RW_GOT_HOUR_KEY";
    static string CAN_SHOW_STATIC_ADS_KEY = "CAN_SHOW_STATIC_ADS_KEY";
    static string CAN_MORE_TURN_ADS_KEY = "CAN_MORE_TURN_ADS_KEY";

    /// <summary>
    /// The values of SOUND_STATE; a new player's 0 is ON.
    /// </summary>
    public enum SOUND_ACTIVE
    {
        /// <summary>
        /// Matches SOUND_STATE's default of 0 for a player with no saved key.
        /// </summary>
        ON = 0,
        OFF = 1
    }
    #endregion

    #region Properties
    public static bool FIRST_USE
    {
        get
        {
            // Only tests whether the key exists, so after any assignment, true or false, this
            // reads true; RATED and NOADS follow the same rule.
            return PlayerPrefs.HasKey(FIRST_USE_KEY);
        }
        set
        {
            PlayerPrefs.SetString(FIRST_USE_KEY, value.ToString());
        }
    }

    public static int RATE_REQUEST
    {
        get
        {
            if (PlayerPrefs.HasKey(RATE_REQUEST_KEY))
                return PlayerPrefs.GetInt(RATE_REQUEST_KEY);
            return 0;
        }
        set
        {
            PlayerPrefs.SetInt(RATE_REQUEST_KEY, value);
        }
    }

    public static int SCORE
    {
        get
        {
            if (PlayerPrefs.HasKey(SCORE_KEY))
                return PlayerPrefs.GetInt(SCORE_KEY) - VIRTUAL_NUMBER;
            return 0;
        }
        set
        {
			PlayerPrefs.SetInt(SCORE_KEY, value + VIRTUAL_NUMBER);
        }
    }

    public static int GAME_COIN
    {
        get
        {
            // PlayerPrefs.GetInt yields 0 when the key is absent, so coins start at 0.
            return PlayerPrefs.GetInt(GAME_COIN_KEY);
        }
        set
        {
            PlayerPrefs.SetInt(GAME_COIN_KEY, value);
        }
    }

    public static int SOUND_STATE
    {
        get
        {
            if (PlayerPrefs.HasKey(SOUND_STATE_KEY))
                return PlayerPrefs.GetInt(SOUND_STATE_KEY);
            return 0;
        }
        set
        {
            // The modulo keeps stored values at 0 or 1; assigning 3 stores 1.
            PlayerPrefs.SetInt(SOUND_STATE_KEY, value % 2);
        }
    }

    public static bool RATED
    {
        get
        {
            return PlayerPrefs.HasKey(RATED_KEY);
        }
        set
        {
            PlayerPrefs.SetString(RATED_KEY, value.ToString());
        }
    }

    public static bool NOADS
    {
        get
        {
            return PlayerPrefs.HasKey(NOADS_KEY);
        }
        set
        {
            PlayerPrefs.SetString(NOADS_KEY, value.ToString());
        }
    }

    public static bool CAN_MORE_ACTION
    {
        get
        {
            if (PlayerPrefs.HasKey(CAN_MORE_ACTION_KEY))
                return Constant.CURRENT_TIMESTAMP - PlayerPrefs.GetInt(CAN_MORE_ACTION_KEY) > 28800;
            return true;
        }
        set
        {
            PlayerPrefs.SetInt(CAN_MORE_ACTION_KEY, Constant.CURRENT_TIMESTAMP);
        }
    }

    public static int HINT_NUMBER
    {
        get
        {
            if (PlayerPrefs.HasKey(HINT_NUMBER_KEY))
                return PlayerPrefs.GetInt(HINT_NUMBER_KEY);
            // A player with no saved hint count starts with 5.
            return 5;
        }
        set
        {
            PlayerPrefs.SetInt(HINT_NUMBER_KEY, value);
        }
    }

    public static void USED_HINT()
    {
        // Reads then writes, so the first use with no saved key stores 4.
        HINT_NUMBER--;
    }

    public static int MAP_PERCENT_PERFECT(int mapSize)
    {
        if (PlayerPrefs.HasKey(string.Format(MAP_PERFECT_KEY, Constant.GAME_MODE, mapSize)))
        {
            int current = PlayerPrefs.GetInt(string.Format(MAP_PERFECT_KEY, Constant.GAME_MODE, mapSize));
            
            // Integer percentage: 7 perfect out of 10 levels gives 70.
            return current * 100 / MAP_LEVEL(mapSize);
        }
        else
        {
            // With a level count but no perfect count, seeds perfect equal to level and reports
            // 100; with neither key saved, returns -1.
            if (PlayerPrefs.HasKey(string.Format(MAP_LEVEL_KEY, Constant.GAME_MODE, mapSize)))
            {
                PlayerPrefs.SetInt(string.Format(MAP_PERFECT_KEY, Constant.GAME_MODE, mapSize), MAP_LEVEL(mapSize));
                return 100;
            }
        }
        return -1;
    }

	 public static int MAP_PERFECT(int mapSize)
    {
        if (PlayerPrefs.HasKey(string.Format(MAP_PERFECT_KEY, Constant.GAME_MODE, mapSize)))
        {
           return PlayerPrefs.GetInt(string.Format(MAP_PERFECT_KEY, Constant.GAME_MODE, mapSize));
        }
       
        return 0;
    }

	public static void SET_MAP_PERFECT(int mapSize, int perfect)
    {
		// Clamps to the saved level count; perfect 12 with 10 levels stores 10.
		if(perfect > MAP_LEVEL (mapSize))
		{
			PlayerPrefs.SetInt(string.Format(MAP_PERFECT_KEY, Constant.GAME_MODE, mapSize), MAP_LEVEL (mapSize));
			return;
		}
        PlayerPrefs.SetInt(string.Format(MAP_PERFECT_KEY, Constant.GAME_MODE, mapSize), perfect);
    }
    
    public static int TOTAL_LEVEL(int game_mode)
    {
		int total = 0;

		// Sums map sizes 5 through 18 inclusive, 14 sizes, for the given mode rather than
		// Constant.GAME_MODE.
		for (int i = 5; i <= 18; i++) {
			total += MAP_LEVEL(game_mode, i);
		}

		return total;
    }

    public static int MAP_LEVEL(int mapSize)
    {
        
        if (PlayerPrefs.HasKey(string.Format(MAP_LEVEL_KEY, Constant.GAME_MODE, mapSize)))
        {
            return PlayerPrefs.GetInt(string.Format(MAP_LEVEL_KEY, Constant.GAME_MODE, mapSize));
        }
        return 0;
    }
    
	/// <summary>
	/// Same lookup as the public MAP_LEVEL but with the mode passed in, so TOTAL_LEVEL can total
	/// any mode.
	/// </summary>
	private static int MAP_LEVEL(int mode, int mapSize)
	{
		
         if (PlayerPrefs.HasKey(string.Format(MAP_LEVEL_KEY, mode, mapSize)))
		{
			return PlayerPrefs.GetInt(string.Format(MAP_LEVEL_KEY, mode, mapSize));
		}
		return 0;
	}

    public static void SET_MAP_LEVEL(int mapSize, int level)
    {
		
		
        PlayerPrefs.SetInt(string.Format(MAP_LEVEL_KEY, Constant.GAME_MODE, mapSize), level);
    }

    public static bool CAN_GET_REWARED
    {
        get
        {
            if (PlayerPrefs.HasKey(RW_GOT_HOUR_KEY))
                return Constant.CURRENT_TIMESTAMP - PlayerPrefs.GetInt(RW_GOT_HOUR_KEY) > 10800;
            return true;
        }
        set
        {
            PlayerPrefs.SetInt(RW_GOT_HOUR_KEY, Constant.CURRENT_TIMESTAMP);
        }
    }

    public static bool CAN_SHOW_STATIC_ADS
    {
        get
        {
            if (PlayerPrefs.HasKey(CAN_SHOW_STATIC_ADS_KEY))
                return Constant.CURRENT_TIMESTAMP - PlayerPrefs.GetInt(CAN_SHOW_STATIC_ADS_KEY) > 300;
			return true;
        }
        set
        {
            PlayerPrefs.SetInt(CAN_SHOW_STATIC_ADS_KEY, Constant.CURRENT_TIMESTAMP);
        }
    }

    public static bool CAN_MORE_TURN_ADS
    {
        get
        {
            if (PlayerPrefs.HasKey(CAN_MORE_TURN_ADS_KEY))
                return Constant.CURRENT_TIMESTAMP - PlayerPrefs.GetInt(CAN_MORE_TURN_ADS_KEY) > 0;
            return true;
        }
        set
        {
            PlayerPrefs.SetInt(CAN_MORE_TURN_ADS_KEY, Constant.CURRENT_TIMESTAMP);
        }
    }
    #endregion
}
