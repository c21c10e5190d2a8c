/*
 * Turns the primary mouse button into swipe events measured in world space. A press records the
 * start point and raises OnSwipeStarted. Holding and releasing raise OnSwipe and OnSwipeEnded with
 * the vector from the current point back to the start. The events are static, so any script can
 * subscribe without a reference to this component.
 */
using System;
using UnityEngine;

namespace TalroDor.BallX
{
    public class InputManager : MonoBehaviour
    {
        public static event Action<Vector3> OnSwipeStarted;
        public static event Action<Vector3> OnSwipe;
        public static event Action<Vector3> OnSwipeEnded;

        private Vector3 startPosition;

        private void Update()
        {
            // On the press frame both GetMouseButtonDown and GetMouseButton are true, so this
            // else-if order raises only OnSwipeStarted on that frame.
            if (Input.GetMouseButtonDown(0))
            {
                startPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (OnSwipeStarted != null)
                {
                    OnSwipeStarted(startPosition);
                }
            }
            else if (Input.GetMouseButton(0))
            {
                var endPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // This vector points opposite to the drag: a start at (0,0) and a cursor at (2,1)
                // give (-2,-1).
                var direction = startPosition - endPosition;
                // Each event is raised only when it has subscribers, because invoking a null
                // delegate throws.
                if (OnSwipe != null)
                {
                    OnSwipe(direction);
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                var endPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                var direction = startPosition - endPosition;

                if (OnSwipeEnded != null)
                {
                    OnSwipeEnded(direction);
                }
            }
        }
    }
}
