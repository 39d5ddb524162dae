/*
 * Turns this object about its own up axis in fixed 2-degree steps while one finger drags. The
 * direction depends on which side of the screen centre the drag started. Each moved frame applies
 * up to two steps, one for horizontal and one for vertical motion. It then moves the start point
 * to the current touch, so the next frame measures only new motion. SetState turns the behaviour
 * on or off.
 */
using UnityEngine;

public class TouchRotate : MonoBehaviour
{
    private bool state = true;
    private Vector2 RotateStartPosition = new Vector2();

    public void Update()
    {
        if (state)
        {
            // Only single-finger touches rotate; two fingers are left to the pinch zoom.
            if (Input.touchCount == 1)
            {
                float width = Screen.width;
                float height = Screen.height;

                //터치 시작
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    RotateStartPosition = Input.GetTouch(0).position;
                }
                //터치 진행중
                else if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    float SlideValue = 2.0f;

                    //왼쪽으로 이동
                    if (RotateStartPosition.x - Input.GetTouch(0).position.x > 0)
                    {
                        if (RotateStartPosition.y > height / 2)
                            Rotate(SlideValue);
                        else
                            Rotate(-SlideValue);
                    }

                    //오른쪽으로 이동
                    if (RotateStartPosition.x - Input.GetTouch(0).position.x < 0)
                    {
                        if (RotateStartPosition.y < height / 2)
                            Rotate(SlideValue);
                        else
                            Rotate(-SlideValue);
                    }

                    //위로 이동
                    if (RotateStartPosition.y - Input.GetTouch(0).position.y > 0)
                    {
                        if (RotateStartPosition.x > width / 2)
                            Rotate(-SlideValue);
                        else
                            Rotate(SlideValue);
                    }

                    //아래로 이동
                    if (RotateStartPosition.y - Input.GetTouch(0).position.y < 0)
                    {
                        if (RotateStartPosition.x < width / 2)
                            Rotate(-SlideValue);
                        else
                            Rotate(SlideValue);
                    }

                    // Resetting the start point makes each frame's comparison incremental, so a
                    // held but still finger stops rotating.
                    RotateStartPosition = Input.GetTouch(0).position;
                }
            }
        }
    }

    //회전 실행
    private void Rotate(float Value)
    {
        transform.Rotate(Vector3.up, Value);
    }

    public void SetState(bool m_state)
    {
        state = m_state;
    }
}
