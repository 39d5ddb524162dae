using System;
using System.Collections;
using System.Collections.Generic;
using TalroDor.Utils;
using UnityBase.UI;
using UnityEngine;

namespace TalroDor.BallX
{
    /// <summary>
    /// Aims with the trajectory dots while the swipe lasts, shoots every ball on release and ends the turn
    /// when the last one is back. The first ball to land decides where the player stands next.
    /// </summary>
    public class Player : MonoBehaviour
    {
        // A shorter drag (world units) is a tap; the aim is kept at least this far above the horizontal.
        private const float MinSwipeLength = 0.2f;
        private const float MinAimY = 0.15f;
        private const float ReturnSeconds = 0.2f;

        [SerializeField] private Ball ballPrefab;
        [SerializeField] private GameObject dotPrefab;
        [SerializeField] private int dotCount = 20;

        public float Speed;
        public float SpawnFrequency;
        public float BallScale;
        public Rect ScreenRect;

        /// <summary>
        /// Raised when a turn is over; GameManager also raises it after the clear item.
        /// </summary>
        public Action TurnEnded = delegate { };

        private List<Ball> balls = new List<Ball>();
        private List<Transform> dots = new List<Transform>();
        private bool canShoot;
        private bool aiming;
        private bool landed;
        private int flying;

        public int _ballsCount { get { return balls.Count; } }
        public bool AllBallsStoped { get { return flying == 0; } }

        private void Awake()
        {
            TurnEnded += () => { canShoot = false; };
        }

        private void OnEnable()
        {
            InputManager.OnSwipeStarted += InputManager_OnSwipeStarted;
            InputManager.OnSwipe += InputManager_OnSwipe;
            InputManager.OnSwipeEnded += InputManager_OnSwipeEnded;
        }

        private void OnDisable()
        {
            InputManager.OnSwipeStarted -= InputManager_OnSwipeStarted;
            InputManager.OnSwipe -= InputManager_OnSwipe;
            InputManager.OnSwipeEnded -= InputManager_OnSwipeEnded;
        }

        public void SetUpTrajectoryDots()
        {
            for (int index = 0; index < dotCount; index++)
            {
                GameObject dot = Instantiate(dotPrefab);
                dot.transform.localScale *= BallScale;
                dot.SetActive(false);
                dots.Add(dot.transform);
            }
        }

        public void SetUpBalls()
        {
            foreach (Ball ball in balls)
            {
                Destroy(ball.gameObject);
            }

            balls.Clear();
            flying = 0;
            AddBall();
        }

        public void AddBall()
        {
            Ball ball = Instantiate(ballPrefab);
            ball.transform.localScale *= BallScale;
            ball.gameObject.SetActive(false);
            balls.Add(ball);
        }

        public void StartTurn()
        {
            canShoot = true;
        }

        private void InputManager_OnSwipeStarted(Vector3 m_Position)
        {
            aiming = canShoot && UIManager._Instance.GetFormCount() == 0;
        }

        private void InputManager_OnSwipe(Vector3 m_Direction)
        {
            if (!aiming)
            {
                return;
            }

            Vector2 aim;
            bool valid = GetAim(m_Direction, out aim);
            for (int index = 0; index < dots.Count; index++)
            {
                dots[index].position = transform.position + (Vector3)(aim * BallScale * (index + 1));
                dots[index].gameObject.SetActive(valid && ScreenRect.Contains(dots[index].position));
            }
        }

        private void InputManager_OnSwipeEnded(Vector3 m_Direction)
        {
            if (!aiming)
            {
                return;
            }

            aiming = false;
            foreach (Transform dot in dots)
            {
                dot.gameObject.SetActive(false);
            }

            Vector2 aim;
            if (canShoot && GetAim(m_Direction, out aim))
            {
                canShoot = false;
                StartCoroutine(ShootBalls(aim));
            }
        }

        /// <summary>
        /// The swipe runs opposite the drag, so pulling down aims up; a short or downward swipe is no aim.
        /// </summary>
        private bool GetAim(Vector3 m_Direction, out Vector2 m_Aim)
        {
            m_Aim = ((Vector2)m_Direction).normalized;
            if (m_Aim.y < MinAimY)
            {
                m_Aim = new Vector2(m_Aim.x < 0 ? -1 : 1, MinAimY).normalized;
            }

            return m_Direction.magnitude >= MinSwipeLength && m_Direction.y > 0;
        }

        private IEnumerator ShootBalls(Vector2 m_Aim)
        {
            Vector3 origin = transform.position;
            flying = balls.Count;
            landed = false;
            for (int index = 0; index < balls.Count; index++)
            {
                balls[index].transform.position = origin;
                balls[index].gameObject.SetActive(true);
                balls[index].Shoot(this, m_Aim, Speed);
                yield return new WaitForSeconds(SpawnFrequency);
            }
        }

        /// <summary>
        /// Called by a ball on the floor: it rolls to the player and waits there for the next shot.
        /// </summary>
        public void BallReturned(Ball m_Ball)
        {
            if (!landed)
            {
                landed = true;
                transform.position = new Vector3(m_Ball.transform.position.x, transform.position.y, transform.position.z);
            }

            StartCoroutine(ReturnBall(m_Ball));
        }

        private IEnumerator ReturnBall(Ball m_Ball)
        {
            yield return m_Ball.transform.DOMove(m_Ball.transform.position, transform.position, ReturnSeconds);
            m_Ball.gameObject.SetActive(false);
            flying--;
            if (flying == 0)
            {
                TurnEnded();
            }
        }
    }
}
