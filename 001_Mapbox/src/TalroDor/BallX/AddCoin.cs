using System;
using UnityEngine;

namespace TalroDor.BallX
{
    /// <summary>
    /// Pickup (tagged Constants.PICKABLE_TAG): a ball passing it gives 10 coins.
    /// </summary>
    public class AddCoin : MonoBehaviour, IHitableByBall
    {
        public event Action<AddCoin> OnCollision = delegate { };

        public void HitByBall()
        {
            OnCollision(this);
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
