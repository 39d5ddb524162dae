/*
 * Once Init has cached the ScrollRect and its grid, UpdateView sizes the content to the grid's
 * children and goes back to page 0. Each frame Update reads the mouse. A press records where the
 * drag started. Holding moves the content by the raw pixel delta, kept within the page range.
 * Release picks the nearest page, tells the indicator and snaps the content to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;

/// <summary>
/// Horizontal paged list on a ScrollRect whose content holds one GridLayoutGroup cell per page.
/// Dragging moves the content; on release it snaps to the nearest page.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public abstract class BasePageScroll : MonoBehaviour
{
    [SerializeField]
    protected GameObject BaseScrollItem;

    [SerializeField]
    protected PageIndicator IndicatorControll;

    [SerializeField]
    private float SnapSpeed = 4000f;

    protected ScrollRect scrollRect;
    protected GridLayoutGroup grid;

    protected int NowPageIndex;

    bool InitState = false;
    bool DragState = false;
    bool SnapState = false;
    float DragStartX, ContentStartX;

    /// <summary>
    /// E.g. a 1000 cell with 40 spacing gives 1040, so page 2 rests at x = -2080.
    /// </summary>
    float PageWidth { get { return grid.cellSize.x + grid.spacing.x; } }

    int PageCount { get { return grid.transform.childCount; } }

    public abstract void LoadData<T>(T m_data);

    protected void Init()
    {
        if (!InitState)
        {
            InitState = true;
            scrollRect = GetComponent<ScrollRect>();
            grid = scrollRect.content.GetComponent<GridLayoutGroup>();
            // Pages are laid out for a 1080 wide screen, like the items on them.
            grid.cellSize = UIManager.GetResoulutionVector2(grid.cellSize);
            grid.spacing = UIManager.GetResoulutionVector2(grid.spacing);
        }
    }

    /// <summary>
    /// Fits the content to the pages and starts again from the first page.
    /// </summary>
    protected void UpdateView()
    {
        RectTransform content = scrollRect.content;
        content.sizeDelta = new Vector2(PageWidth * PageCount, content.sizeDelta.y);
        content.anchoredPosition = new Vector2(0, content.anchoredPosition.y);
        NowPageIndex = 0;
        // Clearing SnapState keeps a pending snap from pulling the content away from page 0.
        SnapState = false;
    }

    public void Update()
    {
        // With no pages the clamp range used while dragging would be inverted.
        if (!InitState || PageCount == 0)
        {
            return;
        }

        RectTransform content = scrollRect.content;
        float x = content.anchoredPosition.x;

        if (Input.GetMouseButtonDown(0))
        {
            DragState = true;
            SnapState = false;
            DragStartX = Input.mousePosition.x;
            ContentStartX = x;
        }
        else if (DragState)
        {
            if (Input.GetMouseButton(0))
            {
                // One screen pixel moves the content one unit; the clamp keeps it between the last
                // page and the first.
                x = Mathf.Clamp(ContentStartX + Input.mousePosition.x - DragStartX, -PageWidth * (PageCount - 1), 0);
            }
            else
            {
                DragState = false;
                SnapState = true;
                // E.g. x = -1600 over a 1040 page width gives 1.54, which rounds to page 2.
                NowPageIndex = Mathf.Clamp(Mathf.RoundToInt(-x / PageWidth), 0, PageCount - 1);
                if (IndicatorControll != null)
                {
                    IndicatorControll.SetCurrentPage(NowPageIndex);
                }
            }
        }

        if (SnapState)
        {
            x = Mathf.MoveTowards(x, -NowPageIndex * PageWidth, SnapSpeed * Time.deltaTime);
            // MoveTowards stops exactly on the target, so this equality ends the snap.
            SnapState = x != -NowPageIndex * PageWidth;
        }

        content.anchoredPosition = new Vector2(x, content.anchoredPosition.y);
    }
}
