using System;
using UnityEngine;

namespace TalroDor.BallX
{
    /// <summary>
    /// Pickup (tagged Constants.PICKABLE_TAG): a ball passing it raises OnCollision, which GameManager pays out.
    /// </summary>
    public abstract class Pickup<T> : MonoBehaviour, IHitableByBall where T : Pickup<T>
    {
        public event Action<T> OnCollision = delegate { };

        public void HitByBall()
        {
            OnCollision((T)this);
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

        private void Update()
        {
            // Moved below the player's line by the rows: no longer reachable.
            if (transform.position.y < GameManager._Instance._bottomLimit.y)
            {
                GameManager._Instance.DestroyItem(transform);
                Destroy(gameObject);
            }
        }
    }
}
