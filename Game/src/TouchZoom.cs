using UnityEngine;

public class TouchZoom : MonoBehaviour
{
    private Camera ViewCamera;
    private Vector2 touch1 = new Vector2();
    private Vector2 touch2 = new Vector2();

    /// <summary>
    /// 0 is the far view (0,100,-100) tilted 45°, 1 is the near view (0,15,-25) tilted 15°; 0.5
    /// starts midway, at (0,57.5,-62.5) and 30°.
    /// </summary>
    private float distanceValue = 0.5f;
    private bool state = true;

    public void Start()
    {
        // Needs a child named "Camera" under this object.
        ViewCamera = transform.Find("Camera").GetComponent<Camera>();

        ViewCamera.transform.localPosition = Vector3.Lerp(new Vector3(0, 100, -100), new Vector3(0, 15, -25), distanceValue);
        ViewCamera.transform.localRotation = Quaternion.Lerp(Quaternion.Euler(45, 0, 0), Quaternion.Euler(15, 0, 0), distanceValue);
    }

    public void Update()
    {
        // 터치가 2개이고
        if (state)
        {
            if (Input.touchCount == 2)
            {
                // 두 번째 터치가 시작될 때 두 터치의 좌표를 저장한다.
                if (Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    touch1 = Input.GetTouch(0).position;
                    touch2 = Input.GetTouch(1).position;
                }

                // 터치 중 하나라도 이동중일 때 처리한다.
                if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    // 두 터치의 이전 좌표 사이의 거리를 구한다.
                    float prevTouch = Mathf.Abs(Vector2.Distance(touch1, touch2));
                    // 두 터치의 현재 좌표 사이의 거리를 구한다.
                    float curTouch = Mathf.Abs(Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position));

                    // touch1 과 touch2 가 좁혀질 때 (축소) 카메라를 멀리 해준다.
                    if (prevTouch - curTouch > 0.0f)
                    {
                        // Each moved frame shifts the zoom by a fixed 0.02 whatever the pinch
                        // size, so going fully from near to far takes 50 frames; Clamp01 keeps it
                        // in 0..1.
                        distanceValue = Mathf.Clamp01(distanceValue - 0.02f);
                    }
                    // touch1 과 touch2 가 벌어질 때 (확대) 카메라를 가까이 해준다.
                    else if (prevTouch - curTouch < 0.0f)
                    {
                        distanceValue = Mathf.Clamp01(distanceValue + 0.02f);
                    }

                    ViewCamera.transform.localPosition = Vector3.Lerp(new Vector3(0, 100, -100), new Vector3(0, 15, -25), distanceValue);
                    ViewCamera.transform.localRotation = Quaternion.Lerp(Quaternion.Euler(45, 0, 0), Quaternion.Euler(15, 0, 0), distanceValue);

                    // Positions are stored for the next frame's comparison.
                    touch1 = Input.GetTouch(0).position;
                    touch2 = Input.GetTouch(1).position;
                }
            }
        }
    }

    public void SetState(bool m_state)
    {
        state = m_state;
    }
}
