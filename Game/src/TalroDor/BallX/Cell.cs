using System;
using UnityEngine;

namespace TalroDor.BallX
{
    /// <summary>
    /// A brick: shows its count on a TextMesh, is tinted by it (its renderer's material) and is destroyed when balls bring it to 0.
    /// </summary>
    public class Cell : MonoBehaviour, IHitableByBall
    {
        public event Action<IHitableByBall> OnDestroyedByBall = delegate { };

        private Color[] colors;
        private int colorStep = 1;

        public int _count { get; set; }

        public void SetCount(int m_Count)
        {
            GetComponentInChildren<TextMesh>().text = m_Count.ToString();
        }

        /// <summary>
        /// Every colorStep counts move one colour further along the array, blending in between.
        /// </summary>
        public void SetColors(Color[] m_Colors, int m_ColorStep)
        {
            colors = m_Colors;
            colorStep = Mathf.Max(1, m_ColorStep);
            float position = Mathf.Clamp((float)(_count - 1) / colorStep, 0, colors.Length - 1);
            int index = (int)position;
            GetComponent<Renderer>().material.color = Color.Lerp(colors[index], colors[Mathf.Min(index + 1, colors.Length - 1)], position - index);
        }

        public void HitByBall()
        {
            if (_count <= 0)
            {
                return;
            }

            _count--;
            SetCount(_count);
            if (_count > 0)
            {
                SetColors(colors, colorStep);
                return;
            }

            OnDestroyedByBall(this);
            Remove();
        }

        /// <summary>
        /// Removed by the clear item: GameManager stops tracking it.
        /// </summary>
        public void BlikDestroy()
        {
            GameManager._Instance.DestroyItem(transform);
            Remove();
        }

        private void Remove()
        {
            // Hidden at once so later ball steps in this frame pass through; destroyed at the end of the frame.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
