/*
 * Coin pickup that invokes OnCollision when a ball enters its trigger and then destroys itself,
 * whether or not a callback is set.
 */
using System;
using UnityEngine;

namespace TalroDor.BallX
{
    public class AddCoin: MonoBehaviour 
    {

        public Action<AddCoin> OnCollision;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag(Constants.BALL_TAG))
            {
                if (OnCollision != null)
                {
                    OnCollision(this);
                }
                Destroy(this.gameObject);
            }
        }
    }
}
