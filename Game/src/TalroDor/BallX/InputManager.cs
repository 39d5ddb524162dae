/*
 * Turns left-mouse presses into static swipe events in world coordinates. A press reports its
 * start point; each held frame and the release report the start point minus the current point, a
 * vector that points opposite to the drag.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TalroDor.BallX {
    public class InputManager : MonoBehaviour {
        public static event Action<Vector3> OnSwipeStarted = delegate { };
        public static event Action<Vector3> OnSwipe = delegate { };
        public static event Action<Vector3> OnSwipeEnded = delegate { };

        private Vector3 startPosition;

        private void Update() {

          
                if (Input.GetMouseButtonDown(0)) {
                    startPosition =
                        Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    

                    OnSwipeStarted(startPosition);
                }
                else if (Input.GetMouseButton(0)) {
                    Vector3 currentPosition =
                        Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    // Example: starting at (0, 0) and dragging to (1, -2) gives (-1, 2).
                    Vector3 direction = startPosition - currentPosition;

                OnSwipe(direction);
                }
                else if (Input.GetMouseButtonUp(0)) {
                    Vector3 endPosition =
                        Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    Vector3 direction = startPosition - endPosition;

                OnSwipeEnded(direction);
                }
            
        }
    }
}
