/*
 * Places a map marker at its GPS coordinate on the shared Mapbox map every frame, and swaps
 * between a 3D box marker in normal view and a floating title panel in AR view. SetObject binds
 * the building, box, collider and title panel, and should run before SetMarkerData, which stores
 * the data and fills the title texts only if a panel is already bound. Start takes the map and UI
 * manager from singletons. Clicks on the marker raise On_ClickMarker, and the On_Selected calls
 * drive the box Animator through its Idle, Rotate and Open states.
 */
using Mapbox.Unity.Map;
using Mapbox.Unity.Utilities;
using Mapbox.Utils;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.UI;
public class MapBoxMarker : MonoBehaviour
{
    protected NaviManager mapManager;
    protected UINavi _uiManager;
    private AbstractMap _map;
    private GameObject building;
    private GameObject Marker;
    private Animator BoxAnimator;
    private BoxCollider collider;
    private GameObject TitleObject;
    private TextMesh TitleText;
    private TextMesh PointText;
    private TextMesh CategoryText;
    private TextMesh DistanceText;
    private MarkerData mdata;
    protected Vector2d GPSPosition;
    /// <summary>
    /// Found by the "ARCamera" tag the first time the title panel is visible, then reused on later
    /// frames.
    /// </summary>
    protected GameObject ARCamera;
    private bool InitState = false;

    /// <summary>
    /// These getters read the stored data, so they are usable only after SetMarkerData has run.
    /// </summary>
    public string GetMarkerNo
    {
        get { return mdata.No; }
    }
    public string GetMarkerType
    {
        get { return mdata.Type; }
    }
    public string GetMarkerAno
    {
        get { return mdata.ano; }
    }
    public string GetMarkerCategory
    {
        get { return mdata.Category; }
    }

    /// <summary>
    /// Starts with an empty handler so OnMouseDown can raise it without a null check.
    /// </summary>
    public event System.Action<MapBoxMarker, MarkerData> On_ClickMarker = (maker, data) => { };

    public virtual void Start()
    {
        // The map comes from the NaviManager singleton, not from the manager later passed to
        // SetMarkerData.
        _map = NaviManager._Instance.GetComponent<AbstractMap>();
        _uiManager = (UINavi)UIManager._Instance;
    }
    public virtual void Update()
    {
        // Recomputed each frame against the map's current center and scale, so the marker stays on
        // its coordinate when the map pans or zooms; ToVector3xz puts the 2D result on the XZ
        // ground plane.
        transform.position = Conversions.GeoToWorldPosition(GPSPosition, _map.CenterMercator, _map.WorldRelativeScale).ToVector3xz();
        if (TitleObject != null && TitleObject.activeSelf)
        {
            if (ARCamera == null)
            {
                ARCamera = GameObject.FindWithTag("ARCamera");
            }
            TitleObject.transform.LookAt(ARCamera.transform);
        }
        if (Marker != null)
        {
            switch (_uiManager.CameraMode)
            {
                // Turn the box toward the player, then keep only its yaw so it stays upright.
                case UINavi.CameraViewMode.Nomal:
                    Marker.transform.LookAt(NaviManager._Instance._Player);
                    Marker.transform.localRotation = Quaternion.Euler(new Vector3(0, Marker.transform.eulerAngles.y, 0));
                    break;
                case UINavi.CameraViewMode.ARView:
                    // In AR view this overwrites the LookAt above, giving the panel the AR camera
                    // parent's yaw turned by 180 degrees.
                    if (TitleObject != null)
                    {
                        Vector3 parentRot = ARCamera.transform.parent.localRotation.eulerAngles;
                        TitleObject.transform.localRotation = Quaternion.Euler(new Vector3(0, parentRot.y + 180, 0));
                    }
                    break;
            }
        }
    }
    public void SetMarkerData(MarkerData data, NaviManager manager)
    {
        mapManager = manager;
        GPSPosition = data.GetGPSPosition();
        mdata = data;
        // Requires a child named "Marker" whose first child carries the Animator used by the
        // selection methods.
        BoxAnimator = this.transform.Find("Marker").GetChild(0).GetComponent<Animator>();

        if (TitleObject != null)
        {
            TitleText.text = mdata.Title;
            // A point starting with "." gets a leading zero, so ".5" shows as "적립 0.5%" and "3" as
            // "적립 3%"; point must be non-empty for Substring.
            PointText.text = mdata.point.Substring(0, 1) == "." ? string.Format("적립 0{0}%", mdata.point) : string.Format("적립 {0}%", mdata.point);
            DistanceText.text = string.Format("{0}m", mdata.distance);
            CategoryText.text = GetCategoryString(mdata.Category);
        }

    }
    /// <summary>
    /// Any category not listed, including null, yields an empty label.
    /// </summary>
    private string GetCategoryString(string m_category)
    {
        switch (m_category)
        {
            case "Beauty":
                return "뷰티/패션";
            case "Clothing":
                return "편의/생활";
            case "Maintenance":
                return "주유/정비";
            case "Restaurant":
                return "외식/카페";
            case "Shopping":
                return "쇼핑/문화";
            case "Travel":
                return "여행/레저";
        }
        return string.Empty;
    }
    public void SetObject(GameObject m_Building, GameObject m_TextObject, GameObject m_Marker, BoxCollider m_collider)
    {
        this.building = m_Building;
        this.Marker = m_Marker;
        this.collider = m_collider;
        // The panel is bound only once; InitEvent clears the panel's earlier subscribers, so
        // OnTextClick becomes its only handler.
        if (m_TextObject != null && TitleObject == null)
        {
            TitleObject = m_TextObject;
            TitleText = m_TextObject.transform.Find("TitleText").GetComponent<TextMesh>();
            PointText = m_TextObject.transform.Find("PointText").GetComponent<TextMesh>();
            CategoryText = m_TextObject.transform.Find("CategoryText").GetComponent<TextMesh>();
            DistanceText = m_TextObject.transform.Find("DistanceText").GetComponent<TextMesh>();
            TitleObject.GetComponent<MarkerText>().InitEvent();
            TitleObject.GetComponent<MarkerText>().On_Text_Click += OnTextClick;
        }
        // The panel starts hidden and is shown later by On_ARCameraState(true).
        if (m_TextObject != null)
        {
            TitleObject.SetActive(false);
        }
    }
    public Vector2d GetGPSPosition()
    {
        return GPSPosition;
    }
    public bool ActiveState()
    {
        // True while base layer 0 is playing the Rotate or Open state.
        return BoxAnimator.GetCurrentAnimatorStateInfo(0).IsName("Rotate") || BoxAnimator.GetCurrentAnimatorStateInfo(0).IsName("Open");
    }
    /// <summary>
    /// A true state means AR view: the building, box and collider are turned off and the title
    /// panel is shown; false reverses each of these.
    /// </summary>
    public void On_ARCameraState(bool state)
    {
        if (building != null)
        {
            building.SetActive(!state);
        }
        Marker.SetActive(!state);
        collider.enabled = !state;
        if (TitleObject != null)
        {
            TitleObject.SetActive(state);
        }
    }
    public void On_SelectedMarkerDistane()
    {
        BoxAnimator.Play("Rotate");
    }
    /// <summary>
    /// The selected marker opens; the others go Idle and hide, unless nothing is selected, in which
    /// case every marker is shown again.
    /// </summary>
    public void On_SelectedMarker(GameObject selectedMarker)
    {
        if (selectedMarker == this.gameObject)
        {
            BoxAnimator.Play("Open");
            this.gameObject.SetActive(true);
        }
        else
        {
            BoxAnimator.Play("Idle");
            if (selectedMarker == null)
            {
                this.gameObject.SetActive(true);

            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
    }
    private void OnTextClick()
    {
        // Sends the marker number and its GPS x and y as query values to the page opened in the AR
        // info view.
        string url = string.Format("https://m.shop.example/CXHIABNC0045.cms?mbrmchNo={0}&XCdntctnt={1}&YCdntctnte={2}", mdata.No, mdata.GPSPosition.x, mdata.GPSPosition.y);
        _uiManager.OpenARInfo(url, "샘플샵 가맹점 혜택보기");
    }
    private void OnMouseDown()
    {
        // The click is ignored while a UI form or the sub-button menu is open, or while the
        // pointer is over a UI element.
        if (UIManager._Instance != null && UIManager._Instance.GetFormCount() <= 0 &&
            !_uiManager.GetSubbuttonOpend() && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            On_ClickMarker(this, mdata);
        }
    }
}
