using UnityEngine;

public class TimeLimitAnim : MonoBehaviour
{
    public Animation Anim;

    /// <summary>
    /// The playback speed is set to the inverse of Duration. With Duration 4
    /// the clip plays at 0.25x, so a 1s clip takes 4s. The clip "LimitAnim" must exist on Anim.
    /// </summary>
    public void SetSpeed(float Duration)
    {
        Anim["LimitAnim"].speed = 1f / Duration;
    }
}
