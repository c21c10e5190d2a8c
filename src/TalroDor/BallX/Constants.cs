/*
 * Shared tag names, pooled-object keys and a global Stopped flag that Ball reads before playing
 * hit sounds.
 */
using UnityEngine;


namespace TalroDor.BallX
{
    public class Constants
    {
        public static readonly string BALL_TAG = "Ball";
        public static readonly string FLOOR_TAG = "Floor";
        public static readonly string HITABLE_TAG = "Hitable";
        public static readonly string PICKABLE_TAG = "Pickable";

        public static readonly string BOX_EXPLOSION = "box_explosion";
        public static readonly string COIN_EXPLOSION = "coin_explosion";
        /// <summary>
        /// Starts true, so Ball plays no hit sounds until other code sets it false.
        /// </summary>
        public static bool Stopped = true;
    }
}
