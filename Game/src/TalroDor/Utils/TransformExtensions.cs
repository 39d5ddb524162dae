using System.Collections;
using UnityEngine;

namespace TalroDor.Utils
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Moves the transform from m_From to m_To over m_Seconds of game time, on a runner added to its object;
        /// a new move replaces the running one. Yield the returned coroutine to wait for the end.
        /// </summary>
        public static Coroutine DOMove(this Transform m_Transform, Vector3 m_From, Vector3 m_To, float m_Seconds)
        {
            TweenRunner runner = m_Transform.GetComponent<TweenRunner>();
            if (runner == null)
            {
                runner = m_Transform.gameObject.AddComponent<TweenRunner>();
            }

            runner.StopAllCoroutines();
            return runner.StartCoroutine(Move(m_Transform, m_From, m_To, m_Seconds));
        }

        private static IEnumerator Move(Transform m_Transform, Vector3 m_From, Vector3 m_To, float m_Seconds)
        {
            for (float time = 0; time < m_Seconds; time += Time.deltaTime)
            {
                m_Transform.position = Vector3.Lerp(m_From, m_To, time / m_Seconds);
                yield return null;
            }

            m_Transform.position = m_To;
        }
    }

    /// <summary>
    /// Runs DOMove's coroutines; it goes with its object, so a destroyed object's move stops.
    /// </summary>
    public class TweenRunner : MonoBehaviour
    {
    }
}
