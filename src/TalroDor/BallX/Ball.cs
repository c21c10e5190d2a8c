/*
 * Moves a ball by hand each physics step along Direction at Speed. It raycasts ahead to reflect
 * off surfaces, tells a Cell when it hits one, and plays sounds. A floor trigger raises HitFloor.
 */
using UnityEngine;
using System;

namespace TalroDor.BallX
{
    public class Ball : MonoBehaviour
    {

        [SerializeField]
        private AudioSource source;

        [SerializeField]
        private AudioClip hitBrick;
        [SerializeField]
        private AudioClip hitPickable;

        public Action<Ball> HitFloor;

        public float Speed { get; set; }
        public Vector3 Direction { get; set; }
        /// <summary>
        /// -1 marks "not yet set"; the first FixedUpdate copies Speed into it.
        /// </summary>
        public float CurrentSpeed = -1;

        private float timer = 0;
        private float timeToConsiderBeingStuck = 5;

        private Vector3 baseOffsetDirection = Vector3.down * 0.1f;

        void FixedUpdate()
        {
            if (CurrentSpeed == -1)
            {
                CurrentSpeed = Speed;
            }
            transform.position += Direction * Time.deltaTime * Speed;
            timer += Time.deltaTime;
            // Looks 1.2 times this step's travel ahead so a surface is found before the ball
            // passes through it; the mask skips objects on layer 8.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Direction, Speed * Time.deltaTime * 1.2f, ~(1 << 8));
            if (!hit)
            {
                return;
            }

            if (hit.collider.CompareTag(Constants.HITABLE_TAG))
            {
                hit.collider.GetComponent<Cell>().BallHit(this);
                if (SettingController.SOUND_STATE == (int)SettingController.SOUND_ACTIVE.ON && !Constants.Stopped)
                {
                    source.PlayOneShot(hitBrick);
                }
                timer = 0;
            }

            if (hit.collider.CompareTag(Constants.FLOOR_TAG))
            {
                return;
            }

            if (hit.collider.CompareTag(Constants.BALL_TAG))
            {
                return;
            }

            if (hit.collider.CompareTag(Constants.PICKABLE_TAG))
            {
                if (SettingController.SOUND_STATE == (int)SettingController.SOUND_ACTIVE.ON && !Constants.Stopped)
                {
                    // For an AddBall pickup, the sound plays only while its OnCollision is still
                    // set, so a spent pickup makes no sound.
                    if (!hit.collider.name.Contains("AddBall") || (hit.collider.name.Contains("AddBall") && hit.collider.GetComponent<AddBall>().OnCollision!=null))
                    {
                        source.PlayOneShot(hitPickable);
                    }
                }
                timer = 0;
                return;
            }
            // Floors, balls and pickups return early above, so only other hits reach the
            // reflection.
            var offsetDirection = Vector3.zero;
            // After 5 s with no hit on a cell or pickup, a 0.1 downward offset is added to the
            // reflected direction to break a repeating bounce path.
            if (timer >= timeToConsiderBeingStuck)
            {
                timer = 0;
                offsetDirection = baseOffsetDirection;
            }
            Direction = Vector3.Reflect(Direction, hit.normal) + offsetDirection;
        }

        void OnEnable()
        {
            timer = 0;
        }

        void OnDisable()
        {
            CurrentSpeed = Speed;
            timer = 0;
        }


        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag(Constants.FLOOR_TAG))
            {
                if (HitFloor != null)
                {
                    HitFloor(this);
                }
            }
        }
    }
}
