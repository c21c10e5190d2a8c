/*
 * Coins are read and added through SettingController.GAME_COIN, and owned ball indexes are read
 * from and appended to one PlayerPrefs string under BALLS_KEY.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalroDor.BallX
{
    public static class Utils
    {
        /// <summary>
        /// The owned ball indexes, comma-separated, as MoreApp keeps the recorded app ids.
        /// </summary>
        static string BALLS_KEY = "BALLS_KEY";

        public static int GetCoins()
        {
            return SettingController.GAME_COIN;
        }

        public static void AddCoins(int coins)
        {
            SettingController.GAME_COIN += coins;
        }

        public static List<int> ListBall()
        {
            string balls = PlayerPrefs.GetString(BALLS_KEY);
            // An empty string gives an empty list, since Split would give one empty entry that
            // int.Parse rejects; "2,5" gives [2, 5].
            return balls.Length > 0 ? balls.Split(',').Select(int.Parse).ToList() : new List<int>();
        }

        public static void AddBall(int index)
        {
            string balls = PlayerPrefs.GetString(BALLS_KEY);
            // A first index is stored alone and later ones after a comma, so adding 5 to "2"
            // stores "2,5"; an index already there is appended again.
            PlayerPrefs.SetString(BALLS_KEY, balls.Length > 0 ? balls + "," + index : index.ToString());
        }
    }
}
