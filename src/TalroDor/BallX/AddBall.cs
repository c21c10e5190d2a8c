/*
 * Pickup that gives the player an extra ball. Its border pulses until a ball touches it. The first
 * touch invokes OnCollision, spawns a pooled coin explosion, tints the sprite and lets gravity
 * pull it down. Touching the floor destroys it.
 */
using System;
using UnityEngine;

namespace TalroDor.BallX
{
    public class AddBall : MonoBehaviour
    {

        public Action<AddBall> OnCollision;
        [SerializeField] private Transform border;

        private Vector3 startScale;

        private float count=0;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag(Constants.BALL_TAG))
            {
                if (OnCollision != null)
                {
                    OnCollision(this);
                    // Clearing the callback makes the pickup fire once; Ball also reads this field
                    // to skip the pickup sound on a spent pickup.
                    OnCollision = null;

                    GameObject explosion = ObjectPoolerScript.current.GetPooledObject(Constants.COIN_EXPLOSION);
                    if (explosion != null)
                    {
                        explosion.transform.position = this.transform.position;
                        explosion.SetActive(true);
                    }

                    GetComponent<SpriteRenderer>().color = new Color(99f / 255f, 249f / 255f, 51f / 255f);
                    border.gameObject.SetActive(false);
                    GetComponent<Rigidbody2D>().gravityScale = 0.5f;
                }
            }
            else if (other.CompareTag(Constants.FLOOR_TAG))
            {
                gameObject.SetActive(false);
                Destroy(this.gameObject);
            }
        }

        void Start()
        {
            // A random phase in [0, π) keeps pickups from pulsing in step.
            count = UnityEngine.Random.Range(0, Mathf.PI);
            startScale = border.localScale;
        }
        void Update()
        {
            count += Time.deltaTime;
            // Scale swings within ±10 % of its start value, about 1.6 cycles per second (10
            // rad/s).
            border.localScale = startScale * (1f + 0.1f * Mathf.Sin(count*10f));
        }
    }
}
