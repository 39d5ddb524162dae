/*
 * Runs the navigation scene: it finds the map, the player and the GPS source, follows GPS updates
 * and failures, and puts a ground plane under each map tile. Each GPS update turns on the map and
 * the player on the first fix, raises On_ChangeGPSPosition, and asks the network for marker data
 * at that position. The reply replaces MarkerDataList, and RefreshMarker then makes the shown
 * marker objects match it by marker No. Built markers stay in MarkerPool and are reused when type,
 * ano and category match. A click on a marker checks a wait time kept in PlayerPrefs, then opens
 * the comment UI or starts the AR game through CommentResult.
 */
using Mapbox.Unity.Map;
using Mapbox.Unity.MeshGeneration.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityBase.Pattern;
using UnityBase.Resource;
using UnityBase.UI;
using UnityEngine;

/// <summary>
/// 네비게이션 컨트롤 씬에 추가될 Manager
/// 네비게이션은 프로토타입 진행상으로 추가슬롯등의 기능등을 공통으로 적용하여 
/// FormBase를 이용한 관리시 분량이 너무 방대해지는 문제가 
/// 노출되어 Scene단의 Manager를 두어 상황에 맞추어 제어하도록 한다.
/// 프로토 타입의 경험을 살려 UI분리및 번들 및 로딩및 폰트관련 처리등은 NGUI가 아닌걸 기반으로 하고 있다.
/// 별도로 UI Manager를 구성하는것은 불필요한 양의 소스가 추가되기 때문에
/// 상황에 맞추어 Scene단에 사용될 각 Manager들을 분산하여 관리할수 있도록 생각해볼 필요가 있다.
/// </summary>

public class NaviManager : MonoBehaviour 
{	
    /// <summary>
    /// Starts as an empty lambda, so raising it never needs a null check, even when nothing has
    /// subscribed.
    /// </summary>
    public event Action<Mapbox.Utils.Vector2d> On_ChangeGPSPosition = (Mapbox.Utils.Vector2d gpsPosition) => { };

	/// <summary>
	/// The wanted set of markers, keyed by No. PasingMarkerData or LoadVirtualData replace it as a
	/// whole, and RefreshMarker makes the scene match it.
	/// </summary>
	private List<MarkerData> MarkerDataList = new List<MarkerData>();	//네비 마커 데이터

	/// <summary>
	/// Markers that are active and subscribed to click and AR camera events. Every entry is also in
	/// MarkerPool.
	/// </summary>
	private List<MapBoxMarker> MarkerList = new List<MapBoxMarker>();	//네비 메이커 리스트
	/// <summary>
	/// Every marker object ever built. Markers taken out of MarkerList stay here inactive until
	/// CreateMarkerObject reuses one.
	/// </summary>
	private List<MapBoxMarker> MarkerPool = new List<MapBoxMarker>();

	//------------------------GameObject------------------------
	private static NaviManager Instance;

	/// <summary>
	/// The as cast gives null if the scene's UIManager is not a UINavi.
	/// </summary>
	private UINavi _uiManager;

	private GpsManager GPS;
    private AbstractMap Map;
    private PlayerMarker Player;

    /// <summary>
    /// Instance is set in Awake and cleared in OnDestroy, so this gives null before Awake or after
    /// the manager is destroyed.
    /// </summary>
    public static NaviManager _Instance { get { return Instance; } }
	/// <summary>
	/// Player is assigned in Start, so before then _Player throws and _PlayerMarker returns null.
	/// </summary>
	public Transform _Player { get { return Player.transform; } }
	public PlayerMarker _PlayerMarker { get { return Player; } }
	//--------------------------------------------------------

    public GameObject Base3DText;

    /// <summary>
    /// Icon prefabs picked by marker type in CreateMarkerObject: 0 for ALIN and unknown types, 1
    /// for STAR, 2 for FEST. The list needs at least three entries.
    /// </summary>
    public List<GameObject> BaseMarkerList;
    /// <summary>
    /// Indices 0 to 3 are the random building picks and index 4 is the fallback for ALIN, so the
    /// list needs at least five entries.
    /// </summary>
    public List<GameObject> BaseBuilding;
	//----------------------------------------------------------

	//The Current Selected Marker
	private MapBoxMarker SelectedMarker;

	//-----------------------------------------------------------
	[SerializeField] private GameObject BaseBackBlend;

	public bool _CompasRotationMode { get { return CompasRotationMode; } }
	/// <summary>
	/// Flipped only by CompasModeChange, which passes the new value to the player camera.
	/// </summary>
	private bool CompasRotationMode = false;

	/// <summary>
	/// Becomes true the first time a successful CommentResult starts the AR game, which blocks
	/// further starts. The shown code never sets it back to false.
	/// </summary>
	private bool Clickstate = false;

	//---------------------------------------------------------------------------------------- Init Part

	public void Awake() 
	{
		// Awake runs before any Start, so other components can reach the manager from their own
		// Start.
		Instance = this;
	}

	public void Start () 
	{
        // The UI, GPS, map and player are all resolved before the GPS handlers are subscribed,
        // because the handlers use them. GameObject.Find needs active objects named "Map" and
        // "Player", otherwise GetComponent is called on null and throws.
        _uiManager = UIManager._Instance as UINavi;

        GPS = SingletonObject<GpsManager>._Instance;
        Map = GameObject.Find("Map").GetComponent<AbstractMap>();
        Player = GameObject.Find("Player").GetComponent<PlayerMarker>();

        //GPS List에 값이 들어오면 작동하도록
        GPS.On_ChangeGPS += NaviManager_On_ChangeGPS;
        //GPS가 꺼져 있으면
		GPS.On_FailGPS += GPS_On_FailGPS;

        //로딩이 안끝나더라도, 플레인 제거해야함
		StartCoroutine(Plane());

        //에디터에서 가상으로 GPS구성
		if (Application.isEditor)
			StartCoroutine(virtualGPS());
	}

	/// <summary>
	/// Every half second, scans all UnityTile objects and gives each tile that has no children an
	/// instance of BaseBackBlend at local height 0.5. The new plane becomes a child, so each tile
	/// is handled once, and tiles loaded later get their plane on a later pass. The loop runs until
	/// this object is destroyed or deactivated.
	/// </summary>
	IEnumerator Plane()
	{
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // FindObjectsOfType searches the whole scene on every pass, so each pass costs more as
            // tiles pile up.
            UnityTile[] tiles = FindObjectsOfType<UnityTile>();
            foreach (UnityTile tile in tiles)
            {
                Transform tileTransform = tile.transform;
                // A tile that already has any child, whether its plane or something else, is
                // skipped.
                if (tileTransform.childCount == 0)
                {
                    GameObject Plane = Instantiate(BaseBackBlend);	//지면표시용

                    Plane.transform.SetParent(tileTransform);
                    Plane.transform.localPosition = new Vector3(0, 0.5f, 0);
                    Plane.transform.localScale = Vector3.one;
                }
            }
        }
    }

	/// <summary>
	/// Without this, _Instance would keep returning a destroyed manager.
	/// </summary>
	private void OnDestroy()
	{
		Instance = null;
	}
	

    /// <summary>
    /// Runs only in the editor. It waits 10 seconds and then feeds a fixed position with a default
    /// LocationInfo to the GPS handler, over and over, so the first fake update comes 10 seconds
    /// after Start.
    /// </summary>
    IEnumerator virtualGPS()
    {
        float Lati = 35.02272f;
        float Long = 126.7792f;

        while (true)
        {   
            yield return new WaitForSeconds(10);
            NaviManager_On_ChangeGPS(Lati, Long, new LocationInfo());
        }
    }

    /// <summary>
    /// Gives a random offset in degrees, from -0.002 to 0.002 with both ends included. Latitude and
    /// longitude each get their own draw, so a fake marker lands within 0.002 degrees of the player
    /// on each axis.
    /// </summary>
    private float GetRevisionPosition() { return UnityEngine.Random.Range(-0.002f, 0.002f); }

    /// <summary>
    /// json 받아서 파싱시켜서 MarkerDataList에 넣어준다.
    /// json은 이전에 구현한 parser로 Map형태로 변환되어 있어서 parser할수 있도록 되어있으니 참고
    /// </summary>
    /// <param name="m_json"></param>
    private void PasingMarkerData(JSONObject m_json)
	{
		// A null reply leaves the old list as it is, so the refresh that follows keeps the current
		// markers. An empty list instead removes them all.
		if(m_json != null)
		{
			MarkerDataList.Clear();
			for (int i = 0; i < m_json.list.Count; i++)
			{
				MarkerDataList.Add(new MarkerData(m_json.list[i]));
			}
		}
	}
    /// <summary>
    /// GPS 정보가 없을때의 가상 데이터 만들기 
    /// </summary>
	private void LoadVirtualData()
	{
		// The x of the player's GPS position is used as latitude and y as longitude, matching the
		// order used in NaviManager_On_ChangeGPS.
		double Lati = Player.GetGPSPosition().x;
		double Long = Player.GetGPSPosition().y;

        // New positions are drawn on every call, but existing markers do not move: their Nos still
        // match, so RemoveMarkerObject keeps them and CreateMarkerObject builds only the missing
        // Nos.
        List<MarkerData> m_validatetestDataList = new List<MarkerData>();

        m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10001, "광화문 한글축제","서울특별시 종로구 사직로 161", "Tel . 000-000-0000", 8,2));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10002, "CU 광화문점", "서울특별시 종로구 사직로 162", "Tel . 000-000-0001", 9,3));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10003, "베스킨라빈스31", "서울특별시 종로구 사직로 163", "Tel . 000-000-0002", 10,4));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10004, "이마트 광화문점", "서울특별시 종로구 사직로 164", "Tel . 000-000-0003", 11,1));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10005, "SK주유소", "서울특별시 종로구 사직로 165", "Tel . 000-000-0004",12,6));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10006, "교보문고 광화문점\t", "서울특별시 종로구 사직로 166", "Tel . 000-000-0005",13,5));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10007, "CU사직로점", "서울특별시 종로구 사직로 167", "Tel . 000-000-0006",9,3));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10008, "세븐투웰브 편의점", "서울특별시 종로구 사직로 168", "Tel . 000-000-0007", 3,5));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10009, "모베리오 이동통신", "서울특별시 종로구 사직로 169", "Tel . 000-000-0008", 6,6));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10010, "접신 사주카페", "서울특별시 종로구 사직로 170", "Tel . 000-000-0009", 7,2));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10011, "김밥지옥", "서울특별시 종로구 사직로 171", "Tel . 000-000-0010", 1,1));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10012, "GX25 편의점", "서울특별시 종로구 사직로 172", "Tel . 000-000-0011", 3,3));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10013, "현재자동차", "서울특별시 종로구 사직로 173", "Tel . 000-000-0012", 7,2));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10014, "하나여행사", "서울특별시 종로구 사직로 174", "Tel . 000-000-0013", 5,4));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10015, "버거퀸", "서울특별시 종로구 사직로 175", "Tel . 000-000-0014",1,5));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10016, "XYZ 마트", "서울특별시 종로구 사직로 176", "Tel . 000-000-0015", 3,6));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10017, "나주곰탕 까만집", "서울특별시 종로구 사직로 177", "Tel . 000-000-0016", 1,7));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10018, "아리따운", "서울특별시 종로구 사직로 178", "Tel . 000-000-0017", 6,1));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10019, "영찬 피아노", "서울특별시 종로구 사직로 179", "Tel . 000-000-0018", 6,2));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10020, "뤠벤브로이 소주방", "서울특별시 종로구 사직로 180", "Tel . 000-000-0019", 7,3));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10021, "퓨전제과", "서울특별시 종로구 사직로 181", "Tel . 000-000-0020", 7,4));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10022, "가위손 헤어", "서울특별시 종로구 사직로 182", "Tel . 000-000-0021", 6,5));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10023, "방천 약국", "서울특별시 종로구 사직로 183", "Tel . 000-000-0022", 3,6));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10024, "제일아트", "서울특별시 종로구 사직로 184", "Tel . 000-000-0023", 7,7));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10025, "왕가네 떡갈비", "서울특별시 종로구 사직로 185", "Tel . 000-000-0024", 1,1));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10026, "베타 문구점", "서울특별시 종로구 사직로 186", "Tel . 000-000-0025", 3,2));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10027, "내일 아트", "서울특별시 종로구 사직로 187", "Tel . 000-000-0026", 6,3));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10028, "고가네 고기집", "서울특별시 종로구 사직로 188", "Tel . 000-000-0027", 1,4));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10029, "아이스크림 24시", "서울특별시 종로구 사직로 189", "Tel . 000-000-0028", 1,5));
		m_validatetestDataList.Add(new MarkerData(Lati + GetRevisionPosition(), Long + GetRevisionPosition(), 10030, "철이네 철물점", "서울특별시 종로구 사직로 190", "Tel . 000-000-0029", 7,7));

        // Like PasingMarkerData, this replaces the list, so RemoveMarkerObject drops every
        // marker whose No is not among 10001–10030.
        MarkerDataList.Clear();
		MarkerDataList.AddRange(m_validatetestDataList);
	}

    /// <summary>
    /// 배열 파싱후 마커 리프레쉬
    /// </summary>
    private void RefreshMarker()
    {
        //제거
        RemoveMarkerObject();
        //생성
        CreateMarkerObject();
    }

    /// <summary>
    /// 리스트(여기서는 마커리스트....)에 들어온 값과 리소스 리스트른 비교하여 없는것들을 제거한다.
    /// </summary>
    private void RemoveMarkerObject()
    {
        // Only the Nos are compared. A marker whose data changed while its No stayed the same is
        // kept with its old data.
        List<string> MarkerNoDataList = new List<string>();
        for (int i = 0; i < MarkerDataList.Count; i++)
            MarkerNoDataList.Add(MarkerDataList[i].No);

        List<MapBoxMarker> delMarkerList = new List<MapBoxMarker>();
        // List.Contains is linear, so this costs markers times data entries.
        delMarkerList.AddRange(MarkerList.FindAll(m => { return !MarkerNoDataList.Contains(m.GetMarkerNo); }));

        // Example: the data holds Nos A and B, and active markers show B and C. Marker C is
        // deactivated and unsubscribed, and B is left alone.
        for (int i = 0; i < delMarkerList.Count; i++)
        {
            GameObject obj = delMarkerList[i].gameObject;
            // The marker leaves MarkerList but stays in MarkerPool, which is what lets
            // CreateMarkerObject reuse it.
            MarkerList.Remove(delMarkerList[i]);
            obj.SetActive(false);
            // Both handlers are subscribed again each time a marker is activated, so removing them
            // here keeps a reused marker from firing twice.
            delMarkerList[i].On_ClickMarker -= Marker_On_ClickMarker;
            Player.On_ARCamera -= delMarkerList[i].On_ARCameraState;
        }
    }

    /// <summary>
    /// 마커 리스트에 없는 데이터를 넣어주는 생성 함수
    /// </summary>
    /// <returns></returns>
    private void CreateMarkerObject()
    {
        // Nos that already have an active marker.
        List<string> UsedNoList = new List<string>();
        for (int i = 0; i < MarkerList.Count; i++)
            UsedNoList.Add(MarkerList[i].GetMarkerNo);

        List<MarkerData> createMarkerList = new List<MarkerData>();
        // Continuing the example, only A gets a marker. UsedNoList is not updated inside the loop,
        // so two data entries with the same No each get their own marker.
        createMarkerList.AddRange(MarkerDataList.FindAll(m => { return !UsedNoList.Contains(m.No); }));

        for (int i = 0; i < createMarkerList.Count; i++)
        {
            MarkerData data = createMarkerList[i];

            // Reuse needs an inactive pooled marker whose type, ano and category all match,
            // because the building, title and icon are baked in when the marker is built. Either
            // way the marker is given the new data.
            MapBoxMarker marker = MarkerPool.Find(m => { return !m.gameObject.activeSelf && m.GetMarkerType == data.Type && m.GetMarkerAno == data.ano && m.GetMarkerCategory == data.Category; });
            if (marker == null)
            {                
                // New markers join the pool at once, so they can be reused after a later removal.
                marker = CreateMarkerObject(data);
                MarkerPool.Add(marker);
            }
            // SetMarkerData receives this manager as well as the data.
            marker.SetMarkerData(createMarkerList[i],this);

            marker.On_ClickMarker += Marker_On_ClickMarker;
            // Removed again in RemoveMarkerObject when the marker is deactivated.
            Player.On_ARCamera += marker.On_ARCameraState;
                        
            MarkerList.Add(marker);

            // Activated last, after the data and handlers are in place.
            marker.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 마커 생성을 하기위해서 해당 NavObject에 부러 들어가는 제품들을 붙여놓은 구성 + 각 구성에 적용되는 색상변경
    /// </summary>
    /// <param name="m_markerData"></param>
    /// <returns></returns>
    private MapBoxMarker CreateMarkerObject(MarkerData m_markerData)
	{
		// Only the root gets layer 8, and the collider sits on the root, so hits on a marker
		// report that layer.
		GameObject Marker = new GameObject();
		Marker.layer = 8;  //Mask값 지정    
        MapBoxMarker markerScript = Marker.AddComponent<MapBoxMarker>();

		BoxCollider mCollider = Marker.AddComponent<BoxCollider>();	//Collider용 박스
        // The box spans local height 1.5 to 18.5 and is 10 wide and deep, covering the building
        // and the icon at height 13.
        mCollider.center = new Vector3(0, 10, 0);
        mCollider.size = new Vector3(10, 17, 10);
        

        #region MARKER_BUILD (마커 세팅할때 Title 텍스트만 빼놓고 전체 묶기)
        GameObject _MarkerBuildObject = null;
        // ALIN picks a named resource by ano and falls back to BaseBuilding[4]. FEST with idnfr
        // "99999" gets a named resource. Every other FEST and every other type gets BaseBuilding 0
        // to 3, because the integer Random.Range leaves out its upper bound.
        if (m_markerData.Type == "ALIN")
        {
            switch (m_markerData.ano)
            {
                case "001492":
                    _MarkerBuildObject = Instantiate(Singleton<ResourceManager>._Instance.Load<GameObject>("Navi", "Building_Emart"));
                    break;
                case "001495":
                case "001662":
                    _MarkerBuildObject = Instantiate(Singleton<ResourceManager>._Instance.Load<GameObject>("Navi", "Building_HomePlus"));
                    break;
                case "001494":
                    _MarkerBuildObject = Instantiate(Singleton<ResourceManager>._Instance.Load<GameObject>("Navi", "Building_LotteMart"));
                    break;
                case "001630":
                    _MarkerBuildObject = Instantiate(Singleton<ResourceManager>._Instance.Load<GameObject>("Navi", "Building_GS25"));
                    break;
                case "003330":
                    _MarkerBuildObject = Instantiate(Singleton<ResourceManager>._Instance.Load<GameObject>("Navi", "Building_CU"));
                    break;
                case "001653":
                    _MarkerBuildObject = Instantiate(Singleton<ResourceManager>._Instance.Load<GameObject>("Navi", "Building_auto_oasis"));
                    break;
                case "000753":
                    _MarkerBuildObject = Instantiate(Singleton<ResourceManager>._Instance.Load<GameObject>("Navi", "Building_Himart"));
                    break;
                case "000520":
                    _MarkerBuildObject = Instantiate(Singleton<ResourceManager>._Instance.Load<GameObject>("Navi", "Building_SK"));
                    break;
                case "001034":
                    _MarkerBuildObject = Instantiate(Singleton<ResourceManager>._Instance.Load<GameObject>("Navi", "Building_CGV"));
                    break;
                default:
                    _MarkerBuildObject = Instantiate(BaseBuilding[4]);
                    break;
            }
        }
        else if (m_markerData.Type == "FEST")
        {
            if (m_markerData.idnfr == "99999")
            {
                _MarkerBuildObject = Instantiate(Singleton<ResourceManager>._Instance.Load<GameObject>("Navi", "Building_KB"));
            }
            else
            {
                _MarkerBuildObject = Instantiate(BaseBuilding[UnityEngine.Random.Range(0, 4)]);
            }
        }
        else
        {
            _MarkerBuildObject = Instantiate(BaseBuilding[UnityEngine.Random.Range(0, 4)]);
        }

        if (_MarkerBuildObject != null)
        {
            _MarkerBuildObject.transform.SetParent(Marker.transform);
            _MarkerBuildObject.transform.localPosition = Vector3.zero;
            // The building sits at the root origin at 7 times scale, so the collider and icon
            // offsets are sized against it.
            _MarkerBuildObject.transform.localScale = Vector3.one * 7f;
        }
        #endregion


        #region MARKER_TITLE
        GameObject Title = null;
        // Only STAR markers whose Category is not "Unknown" get a title. Base3DText needs a child
        // named "Title_kb", otherwise Find returns null and GetComponent throws.
        if(m_markerData.Type == "STAR" && m_markerData.Category != "Unknown")
        {
            Title = Instantiate(Base3DText.gameObject);
            Title.transform.SetParent(Marker.transform);
            // The integer Random.Range gives a height from 0 to 19, so titles of nearby markers
            // are less likely to overlap.
            Title.transform.localPosition = new Vector3(0, UnityEngine.Random.Range(0, 20), 0);
            Title.transform.localScale = Vector3.one * 8f;
            MeshRenderer titleRenderer = Title.transform.Find("Title_kb").GetComponent<MeshRenderer>();
            // The texture name is built from the category. For example, Category "Cafe" loads
            // "LABLE_Cafe" from the "Navi" group.
            titleRenderer.material.mainTexture = Singleton<ResourceManager>._Instance.Load<Texture>("Navi", string.Format("LABLE_{0}", m_markerData.Category));
        }
        #endregion


        #region MARKER_OBJECT
        GameObject MarkerIcon = null;
        // Any type other than STAR and FEST gets the ALIN icon, BaseMarkerList[0].
        switch (m_markerData.Type)
        {
            case "STAR":
                MarkerIcon = Instantiate(BaseMarkerList[1]);
                break;
            case "FEST":
                MarkerIcon = Instantiate(BaseMarkerList[2]);
                break;
            case "ALIN":
            default:
                MarkerIcon = Instantiate(BaseMarkerList[0]);
                break;
        }
		if (MarkerIcon != null) 
		{
			MarkerIcon.transform.SetParent(Marker.transform);
			// Puts the icon 13 units up at 7 times scale, inside the top of the collider.
			MarkerIcon.transform.localPosition = new Vector3 (0, 13, 0);
            MarkerIcon.transform.localScale = Vector3.one * 7;
			MarkerIcon.name = "Marker";
		}
        #endregion

        // Title stays null for markers without one, so SetObject receives null for it.
        markerScript.SetObject(_MarkerBuildObject, Title, MarkerIcon, mCollider);
        return markerScript;
    }

    /// <summary>
    /// 마커 터치시에 마커 예약 결과 반환
    /// </summary>
    /// <param name="CommentState">예약 결과 True:성공 / False:폼 닫기</param>
    /// <param name="m_type">Selected Marker Type</param>
    /// <param name="m_ano">Selected Marker Ano</param>
    /// <param name="m_no">Selected Marker No</param>
    /// <param name="m_name">Selected Marker Name</param>
    public void CommentResult(bool CommentState,string m_type, string m_ano, string m_no,string m_name)
	{
        // Only a successful result starts the game, and only once, because Clickstate stays set.
        // The chosen No is stored in GlobalData before the request, and the AR scene loads only
        // when ARGameStart calls back.
        if (CommentState && !Clickstate)
        {
            Singleton<GlobalData>._Instance.SelectMarkerNo = m_no;
            Clickstate = true;
			SingletonObject<TNNetworkUtil>._Instance.ARGameStart(m_no, m_type, m_ano, m_name, () =>
            {
                Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_ARGame);

            });
        }
        // Cleared on every result, success or close, so Marker_On_ClickMarker accepts the next
        // selection.
        SelectedMarker = null;
	}

    private bool checkRegenMarker(string m_no)
    {
        // The key is the No behind a fixed prefix. For example, No "10001" reads
        // "markerregan10001".
        string markerKey = string.Format("markerregan{0}", m_no);
        string markerValue = PlayerPrefs.GetString(markerKey);
        // Returns true when nothing is saved or the saved time has passed. DateTime.Parse uses the
        // current culture and throws FormatException on text it cannot read.
        if (string.IsNullOrEmpty(markerValue))
            return true;

        DateTime markertime = DateTime.Parse(markerValue);
        if (DateTime.Now > markertime)
            return true;

        return false;
    }

    IEnumerator LoadingEnded(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		// Called after a fixed delay, not when the map reports it has finished loading.
		_uiManager.CloseLoadingPanel();
	}

	/// <summary>
	/// 컴파스 모드 변경 함수
	/// </summary>
	/// <returns>현재 컴파스 모드 결과</returns>
	public bool CompasModeChange()
	{
		// Returns the new mode, so the caller can show it without reading the property again.
		CompasRotationMode = !CompasRotationMode;

        Player.InitCameraRoot(CompasRotationMode);
    
		return CompasRotationMode;
	}

	//-------------------------------EVENT-------------------------
    /// <summary>
    /// GPS의 정보에 따른 View Layout을 재구성핸다.
    /// </summary>
    /// <param name="latitude">GPS의 위도</param>
    /// <param name="longitude">GPS의 경도</param>
    /// <param name="GPSData">GPS의 세부정보</param>
    private void NaviManager_On_ChangeGPS(float latitude, float longitude, LocationInfo GPSData)
	{        
        //Map의 UI 비활성화 상태인 경우 Map의 Enable 상태 변경
        //Map은 비동기로 표현되므로, 종료되는 시점을 체크해서 로딩을 종료 시키도록 필요. 2초 딜레이
        if (!Map.enabled)
		{
			// The invariant culture keeps the decimal point, so 37.5 and 127 become "37.5,127" on
			// any device. This runs only while the map is off, so later updates do not change this
			// string.
			Map.LatitudeLongitudeString = string.Format(CultureInfo.InvariantCulture, "{0},{1}", latitude, longitude);
			Map.enabled = true;
            StartCoroutine(LoadingEnded(2f));
		}

		//GPS에 따른 Player Marker 상태 변경
		if (Player != null && !Player.enabled)
		{
            // The player gets its starting position and is enabled only on the first update while
            // it is off.
            Player.MapBoxMarker_On_ChangeGPSPosition(new Mapbox.Utils.Vector2d(latitude, longitude));
			Player.enabled = true;
		}

		//GPS에 따른 List 갱신 함수 호출
		On_ChangeGPSPosition(new Mapbox.Utils.Vector2d(latitude, longitude));

		//네트워크 통신을 통한 리스트 데이터 
		SingletonObject<TNNetworkUtil>._Instance.GetNaviMarkerData(latitude, longitude, (j) =>
        {
            // The parsed data replaces MarkerDataList, so markers of earlier positions that the
            // server no longer gives are removed by RemoveMarkerObject.
            PasingMarkerData(j);
            //리프레쉬
            RefreshMarker();
        });
    }

	/// <summary>
	/// 네비게이션의 마커 이벤트 
	/// </summary>
	/// <param name="marker"></param>
	/// <param name="data"></param>
	private void Marker_On_ClickMarker(MapBoxMarker marker, MarkerData data)
	{
        // When the wait time has passed, MCHT markers go straight to the game start. Other types
        // fetch marker info and open the comment UI, but only if no marker is already selected.
        // When the wait has not passed, the comment UI opens in its false state with no info.
        if (checkRegenMarker(data.No))
        {
            if (data.Type == "MCHT")
            {
                CommentResult(true, data.Type, data.ano, data.No, data.Title);
            }
            else if (SelectedMarker == null)
            {
                // Set before the request, so clicks made while the request runs or the comment is
                // open are ignored until CommentResult clears it.
                SelectedMarker = marker;

                //네트워크 통신을 통한 마크 정보 들고오기
                SingletonObject<TNNetworkUtil>._Instance.GetMarkerInfo(data, (j) =>
                {
                    //UI 오픈
                    _uiManager.OpenComment(data, true, j);
                });
            }
        }
        else
        {
            _uiManager.OpenComment(data, false, null);
        }
    }

    //GPS Action이 실패한 상태
    private void GPS_On_FailGPS()
    {
        // Returns early while a message box is shown, so repeated GPS failures do not stack boxes.
        if (FormMessageBox._MessageBox != null && FormMessageBox._MessageBox.gameObject.activeSelf)
        {
            return;
        }
        else
        {
            FormMessageBox.Open(Singleton<ResourceManager>._Instance.Load<FormMessageBox>("UI", "MessageBox"),
                "알림",
                "GPS 신호를 찾고 있습니다. 디바이스의 설정에서 위치 키를 켰는지 확인해 주세요.",
                (r) =>
                {
                    if (r == FormMessageBox.btnType.OK)
                    {
                        // Pressing OK hides the first box and opens a second one. Any button on
                        // the second box quits, and any other result on the first box does nothing
                        // more here.
                        FormMessageBox._MessageBox.gameObject.SetActive(false);

                        FormMessageBox.Open(Singleton<ResourceManager>._Instance.Load<FormMessageBox>("UI", "MessageBox"),
                           "알림",
                           "GPS 구동후 다시 실행해주세요",
                          (r2) =>
                          {
                              // Application.Quit does nothing in the editor.
                              Application.Quit();
                          }, FormMessageBox.modalType.OK);
                    }
                }, FormMessageBox.modalType.OK);
        }
    }
}
