using UnityEngine;

/// <summary>
/// Row of 3D objects under ObjectRoot, ItemDistance apart. Dragging moves the row (half a screen
/// width per item); on release it snaps to the nearest item, which becomes the selection.
/// </summary>
public abstract class Base3DPageScroll : MonoBehaviour
{
    [SerializeField]
    protected Transform ObjectRoot;

    [SerializeField]
    protected float ItemDistance = 5f;

    [SerializeField]
    protected PageIndicator IndicatorControll;

    [SerializeField]
    private float SnapSpeed = 20f;

    /// <summary>
    /// Position of the last item; the row moves between -MaxDistance and 0.
    /// </summary>
    protected float MaxDistance;

    protected int NowPageIndex;

    public int _SelectIndex { get { return NowPageIndex; } }

    bool DragState = false;
    bool SnapState = false;
    float DragStartX, RootStartX;

    public abstract void Load<T>(T m_loadData);

    /// <summary>
    /// Picks the item nearest the centre and starts the snap to it.
    /// </summary>
    public virtual void OnEndDrag()
    {
        NowPageIndex = Mathf.Clamp(Mathf.RoundToInt(-ObjectRoot.localPosition.x / ItemDistance), 0, Mathf.RoundToInt(MaxDistance / ItemDistance));
        SnapState = true;
        if (IndicatorControll != null)
        {
            IndicatorControll.SetCurrentPage(NowPageIndex);
        }
    }

    public void Update()
    {
        if (ObjectRoot == null || !ObjectRoot.gameObject.activeInHierarchy)
        {
            DragState = false;
            return;
        }

        Vector3 position = ObjectRoot.localPosition;

        if (Input.GetMouseButtonDown(0))
        {
            DragState = true;
            SnapState = false;
            DragStartX = Input.mousePosition.x;
            RootStartX = position.x;
        }
        else if (DragState)
        {
            if (Input.GetMouseButton(0))
            {
                float move = (Input.mousePosition.x - DragStartX) / (Screen.width * 0.5f) * ItemDistance;
                position.x = Mathf.Clamp(RootStartX + move, -MaxDistance, 0);
            }
            else
            {
                DragState = false;
                OnEndDrag();
            }
        }

        if (SnapState)
        {
            position.x = Mathf.MoveTowards(position.x, -NowPageIndex * ItemDistance, SnapSpeed * Time.deltaTime);
            SnapState = position.x != -NowPageIndex * ItemDistance;
        }

        ObjectRoot.localPosition = position;
    }
}
