using UnityEngine;

public class TimeLimitAnim : MonoBehaviour
{
    public Animation Anim;

    /// <summary>
    /// The duration is given as Speed, and the playback speed is set to its inverse. With Speed 4
    /// the clip plays at 0.25x, so a 1s clip takes 4s. The clip "LimitAnim" must exist on Anim.
    /// </summary>
    public void SetSpeed(float Speed)
    {
        Anim["LimitAnim"].speed = 1f / Speed;
    }
}
