using UnityBase.UI;
using UnityEngine;

namespace TalroDor.BallX
{
    /// <summary>
    /// Moves at constant speed, casting along each step: walls and bricks reflect it, pickups are collected
    /// on the way, the floor stops it and hands it back to its player.
    /// </summary>
    public class Ball : MonoBehaviour
    {
        // Keeps a ball from sliding between the side walls for ever.
        private const float MinVerticalDirection = 0.05f;
        private const int MaxHitsPerFrame = 8;

        private Player owner;
        private Vector2 direction;
        private float speed;
        private bool moving;

        public void Shoot(Player m_Owner, Vector2 m_Direction, float m_Speed)
        {
            owner = m_Owner;
            direction = m_Direction.normalized;
            speed = m_Speed;
            moving = true;
        }

        private void Update()
        {
            // Stands still while a form (pause, end) is open, as the puzzle does.
            if (UIManager._Instance.GetFormCount() > 0)
            {
                return;
            }
            float remaining = speed * Time.deltaTime;
            for (int hits = 0; moving && remaining > 0 && hits < MaxHitsPerFrame; hits++)
            {
                Vector2 position = transform.position;
                float radius = transform.lossyScale.x * 0.5f;
                RaycastHit2D hit = Physics2D.Raycast(position, direction, remaining + radius, ~0);
                if (!hit)
                {
                    transform.position = position + direction * remaining;
                    return;
                }

                if (hit.collider.CompareTag(Constants.PICKABLE_TAG))
                {
                    // Collecting hides the pickup, so the next cast goes on through it.
                    hit.collider.GetComponent<IHitableByBall>().HitByBall();
                    continue;
                }

                remaining -= Mathf.Max(hit.distance - radius, 0);
                transform.position = hit.point + hit.normal * radius;
                if (hit.collider.CompareTag(Constants.FLOOR_TAG))
                {
                    moving = false;
                    owner.BallReturned(this);
                    return;
                }

                IHitableByBall hitable = hit.collider.GetComponent<IHitableByBall>();
                if (hitable != null)
                {
                    hitable.HitByBall();
                }

                direction = Vector2.Reflect(direction, hit.normal);
                if (Mathf.Abs(direction.y) < MinVerticalDirection)
                {
                    direction = new Vector2(direction.x, direction.y < 0 ? -MinVerticalDirection : MinVerticalDirection).normalized;
                }
            }
        }
    }
}
