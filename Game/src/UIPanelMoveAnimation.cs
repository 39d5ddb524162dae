/*
 * Panel slide driven by one coroutine at a time: enabling starts it from HidePosition, while Close
 * starts from the current anchored position, so closing mid-slide turns back from where the panel
 * stands. StopAllCoroutines comes first in both, so two slides never run together.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Slides its panel from HidePosition to ShowPosition when enabled. Close slides it back and then
/// raises On_AnimationMove(true); a finished slide-in raises On_AnimationMove(false).
/// </summary>
public class UIPanelMoveAnimation : MonoBehaviour
{
    [SerializeField]
    private Vector2 HidePosition = new Vector2(1080, 0);

    [SerializeField]
    private Vector2 ShowPosition = Vector2.zero;

    [SerializeField]
    private float MoveTIme = 0.3f;

    public event Action<bool> On_AnimationMove = delegate { };

    public void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(Move(HidePosition, ShowPosition, false));
    }

    public void Close()
    {
        StopAllCoroutines();
        StartCoroutine(Move(((RectTransform)transform).anchoredPosition, HidePosition, true));
    }

    IEnumerator Move(Vector2 m_start, Vector2 m_end, bool m_closeState)
    {
        RectTransform rectTransform = (RectTransform)transform;
        float value = 0;
        while (value < 1f)
        {
            // Progress grows by deltaTime / MoveTIme. With 0.3 s at 30 frames a second each frame
            // adds 1/9, and clamping lands the last frame exactly on m_end.
            value = Mathf.Clamp01(value + Time.deltaTime / MoveTIme);
            rectTransform.anchoredPosition = Vector2.Lerp(m_start, m_end, value);
            yield return null;
        }
        On_AnimationMove(m_closeState);
    }
}
