/*
 * Runs a block-fitting puzzle: it builds a board from a random level's grid, splits the grid into
 * coloured pieces shown in a tray along the bottom of the screen, and lets the player drag pieces
 * onto the board with mouse or touch input. Start builds the first map, but input and the timer
 * stay off until GameStart is called. Update routes presses to TouchAction and releases to
 * TouchUpAction, and drags the selected piece in between. When every usable cell is covered,
 * ClearGame either ends the game (AR) or adds score, time and gold and builds the next map
 * (Standard). RunTime counts down LimitTime and fails the game when it runs out, and UseItem
 * spends gold to flash one unfinished piece's cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 게임 목표는 블록을 정해진 맵에 끼워맞추는 것
/// </summary>
public class GameManger : MonoBehaviour
{
    public enum GameType
    {
        AR,
        Standard
    }

    /// <summary>
    /// Chooses the clear flow and the starting time limit: AR ends the game on the first clear,
    /// Standard chains maps together.
    /// </summary>
    [SerializeField] GameType GameMode;

    /// <summary>
    /// Set in Awake, so if more than one instance wakes, the last one is the one returned.
    /// </summary>
    static GameManger Instance;

    public static GameManger _Instance => Instance;

    [SerializeField] Block BlockBase;

    [SerializeField] GameObject BaseLineBLock;

    [SerializeField] GameObject BaseParticle;

    [SerializeField] GameObject BaseClearParticle;

    [SerializeField] GameObject ParticleRoot;

    GameObject ClearParticle;

    List<ParentObject> ParentObjectList = new List<ParentObject>();

    List<ParentObject> OutBlockList = new List<ParentObject>();

    GameObject MapblockRoot;

    GameObject BlockRoot;

    [SerializeField]List<Material> BlockColors = new List<Material>();

    Camera ViewCamera;

    MapData MapData;

    [SerializeField] Material MapBlockColor;
    /// <summary>
    /// 게임 클리어 이벤트
    /// </summary>
    public event Action On_GameClear = delegate { };

    /// <summary>
    /// 게임 패배 이벤트
    /// </summary>
    public event Action On_GameFail = delegate { };
    
    /// <summary>
    /// 클리어 시 연출
    /// </summary>
    public event Action On_ClearAnimation = delegate { };

    /// <summary>
    /// 시간 변경시 발생하는 이벤트
    /// </summary>
    public event Action<int> On_TimeChange = delegate { };

    /// <summary>
    /// 점수 변경시 발생하는 이벤트
    /// </summary>
    public event Action<int> On_ScoreChange = delegate { };

    /// <summary>
    /// 재화 변경시 발생하는 이벤트
    /// </summary>
    public event Action<int, int> On_Change_Gold = delegate { };

    /// <summary>
    /// Shared by every raycast in this class; each method reads it only right after its own
    /// Physics.Raycast call.
    /// </summary>
    RaycastHit hit;

    /// <summary>
    /// The piece being dragged, or null when nothing is held; Update only moves a piece while this
    /// is set.
    /// </summary>
    ParentObject SelectBlockParent;

    int Score;

    public int _Score
    {
        get { return Score; }
        // Clamps at zero and always raises On_ScoreChange, so a score of 3 with a -5 penalty
        // becomes 0.
        private set
        {
            if (value < 0)
                Score = 0;
            else
                Score = value;

            On_ScoreChange(Score);
        }
    }

    int UseItemGold;

    public int _UseItemGold {
        get { return UseItemGold; }
        // Assignment adds to the running total instead of replacing it: `_UseItemGold = 100`
        // raises spending by 100 and reports both gold values.
        private set
        {
            UseItemGold += value;
            On_Change_Gold(_UseItemGold, _HaveGameGold);
        }
    }

    int HaveGameGold;

    public int _HaveGameGold {
        get { return HaveGameGold; }
        // Also adds rather than replaces, so `_HaveGameGold = 10` grants 10 gold.
        set
        {
            HaveGameGold += value;
            On_Change_Gold(_UseItemGold, _HaveGameGold);
        }
    }

    /// <summary>
    /// Seconds counted so far; it is not reset between maps, and Standard clears extend LimitTime
    /// instead.
    /// </summary>
    int TimeValue;

    int LimitTime;

    int MapCount;
    
    bool TimeStop;
    
    bool isPlay;

    /// <summary>
    /// Difficulty tier passed to the level lookup and used in clear rewards; InitGameMap keeps it
    /// between 1 and 3.
    /// </summary>
    int LVD = 1;

    public void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    public void Start()
    {
        ViewCamera = Camera.main;

        // The persistent clear particle is only built when a root is assigned; ClearGame and
        // AnimationEndPlay skip it when it is null.
        if(ParticleRoot != null)
        {
            ClearParticle = Instantiate(BaseClearParticle);
            ClearParticle.transform.SetParent(ParticleRoot.transform);
            ClearParticle.transform.localPosition = Vector3.zero;
        }

        InitGameMap();

        // Runs after InitGameMap, so LimitTime is set before GameStart starts the timer that reads
        // it.
        switch(GameMode)
        {
            case GameType.AR:
                LimitTime = 30;
                break;
            case GameType.Standard:
                LimitTime = 20;
                break;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // Input is ignored before GameStart, after a clear or fail, and while any UI form is open.
        if (!isPlay || UnityBase.UI.UIManager._Instance.GetFormCount() > 0)
            return;


        // Moving the held piece comes before handling this frame's press or release, so a release
        // drops the piece at its latest snapped position.
        if (SelectBlockParent != null)
            SelectBlockMove();

        if (Input.GetMouseButtonDown(0))
            TouchAction();
        else if (Input.GetMouseButtonUp(0))
            TouchUpAction();
    }

    public void GameStart()
    {
        StartCoroutine(RunTime());
        isPlay = true;
    }

    /// <summary>
    /// Destroying the two root objects removes every board cell and piece from the previous map,
    /// and both lists are emptied to match.
    /// </summary>
    private void InitData()
    {
        isPlay = false;

        MapData = null;

        Destroy(MapblockRoot);
        MapblockRoot = null;

        Destroy(BlockRoot);
        BlockRoot = null;

        ParentObjectList.Clear();

        OutBlockList.Clear();

        SelectBlockParent = null;

        // Drops the previous map's piece handlers; CreateBlock subscribes the new pieces again,
        // since `+=` works on a null delegate.
        On_ClearAnimation = null;
    }

    /// <summary>
    /// 게임 맵을 SO 불러와서 초기화 해주는 역할
    /// </summary>
    private void InitGameMap()
    {
        // MapCount goes up before the tier is worked out, so the first map counts as 1.
        MapCount++;

        // Maps 1–4 give tier 1, maps 5–9 give tier 2, and map 10 onward stays at tier 3.
        LVD = Mathf.Clamp((MapCount / 5)+1, 1, 3);

        InitData();

        // The level's BlockInfo string holds the numbered grid and BlockPieceCount says how many
        // piece numbers to build.
        BlockData blockData = UnityBase.Pattern.Singleton<GlobalData>._Instance.LD_BlockData.GetRandomData(LVD);

        MapData = new MapData(blockData.BlockInfo);

        CreateMapBlock(MapData._LineCount);
        CreateBlock(MapData._LineCount,blockData.BlockPieceCount);

        MapData.RefreshMap();

        // Every piece starts in the tray with its idle animation running; the 0.5 step per index
        // staggers their rotation values.
        for (int i = 0; i < ParentObjectList.Count; i++)
        {
            OutBlockList.Add(ParentObjectList[i]);

            ParentObjectList[i]._RunType = ParentObject.AnimType.Play;
            ParentObjectList[i]._RotateValue = i * 0.5f;
        }

        RefreshOutBlock();
    }

    /// <summary>
    /// 선택한 조각을 잡아다님
    /// </summary>
    private void SelectBlockMove()
    {
        // While dragging, a ray over a board cell snaps the piece to that cell's x and y;
        // otherwise it follows a point 15 units along the ray.
        Ray ray = ViewCamera.ScreenPointToRay(Input.mousePosition);

        // Keeps the dragged piece at a small negative z, just off the z = 0 used for placed
        // pieces.
        float zDist = -0.001f;

        if (Physics.Raycast(ray, out hit))
        {
            switch(hit.transform.tag)
            {
                case "MapBlock":
                    SelectBlockParent.transform.position = new Vector3(hit.transform.position.x, hit.transform.position.y, zDist);
                    break;
                default:
                    break;
            }
        }
        else
        {
            Vector3 RayPoint = ray.GetPoint(15);
            SelectBlockParent.transform.position = new Vector3(RayPoint.x, RayPoint.y, zDist);
        }

        // Rotation is reset every frame so the piece stays upright while it is held.
        SelectBlockParent.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
    /// <summary>
    /// 터치 했을 때
    /// </summary>
    private void TouchAction()
    {
        // A press does one of three things: on an occupied board cell it pulls that piece back to
        // the tray, on a piece it picks it up, and on empty space it looks for a tray piece near
        // the pointer.
        Ray ray = ViewCamera.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out hit))
        {
            switch (hit.transform.tag)
            {
                case "MapBlock":
                    Block hitBlock = hit.transform.GetComponent<Block>();

                    // Looks up which piece currently covers the cell under the pointer, using the
                    // index the board cell was given at creation.
                    Block placedBlock = MapData.GetMapBlock((int)hitBlock.GetMapIndex().x, (int)hitBlock.GetMapIndex().y);
                    
                    if(hitBlock.IsMapBlock && placedBlock != null)
                    {
                        // Passes the map to the piece's out-of-board handler and turns its effect
                        // off, then returns it to the tray with a 5-point penalty.
                        placedBlock.GetParent().On_OutBlockEvent(MapData);
                        placedBlock.GetParent().SetEffect(false);
                        OutBlockList.Add(placedBlock.GetParent());
                        placedBlock.GetParent()._RunType = ParentObject.AnimType.Play;

                        RefreshOutBlock();

                        _Score += -5;
                    }
                    
                    break;
                case "Block":
                    SelectOutBlock(hit.transform.GetComponent<Block>().GetParent());
                    break;

                default:
                    break;
            }
        }
        else if(SelectBlockParent == null)
        {
            // With nothing hit, a point 10 units along the ray is compared to every child of every
            // tray piece; the first piece with a child closer than 1 unit is selected.
            Vector3 RayPoint = ray.GetPoint(10);

            for (int i = 0; i < OutBlockList.Count; i++)
            {
                for (int j = 0; j < OutBlockList[i]._ChildBlocks.Count; j++)
                {
                    if(Vector3.Distance(OutBlockList[i]._ChildBlocks[j].transform.position, RayPoint) < 1)
                    {
                        SelectOutBlock(OutBlockList[i]);
                        break;
                    }
                }
                // The inner break only leaves the child loop, so this check stops the outer search
                // once a piece is selected.
                if (SelectBlockParent != null)
                    break;
            }
        }
    }

    /// <summary>
    /// 터치가 끝났을 때
    /// </summary>
    private void TouchUpAction()
    {
        // On release, a piece dropped on a board cell is placed if it fits; in every other case
        // where the ray hits something, it goes back to the tray.
        if (SelectBlockParent != null)
        {
            Ray ray = ViewCamera.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit))
            {
                switch (hit.transform.tag)
                {
                    case "MapBlock":
                        Block refBlock = hit.transform.GetComponent<Block>();
                       
                        Vector2 index = refBlock.GetMapIndex();

                        bool isClear = true;

                        List<Block> blockList = SelectBlockParent._ChildBlocks;
                        for (int i = 0; i < blockList.Count; i++)
                        {
                            // Each child's local offset from the piece's anchor cell is added to
                            // the target cell. For example, children at (0,0), (1,0) and (0,1)
                            // dropped on cell (2,3) need cells (2,3), (3,3) and (2,4).
                            int x = (int)index.x + (int)blockList[i].transform.localPosition.x;
                            int y = (int)index.y + (int)blockList[i].transform.localPosition.y;

                            // The bounds tests come first so that GetMapBlock, which indexes the
                            // array directly, never sees an out-of-range cell; unused cells and
                            // already covered cells also reject the drop.
                            if(!MapData.CheckXIndex(x) || 
                                !MapData.CheckYIndex(y) ||
                                MapData.CheckNonUseBlockIndex(x,y) ||
                                MapData.GetMapBlock(x,y) != null)
                            {
                                isClear = false;
                                break;
                            }
                        }

                        if (isClear)
                        {
                            // The piece is placed only after every cell has passed the check, so a
                            // failed drop changes nothing in the map.
                            for (int i = 0; i < blockList.Count; i++)
                            {
                                int x = (int)index.x + (int)blockList[i].transform.localPosition.x;
                                int y = (int)index.y + (int)blockList[i].transform.localPosition.y;

                                MapData.SetMapBlock(x,y, blockList[i]);
                                blockList[i].SetMapIndex(x, y);
                            }

                            // A placed piece leaves the tray list; only the tray pieces are
                            // re-laid-out below.
                            OutBlockList.Remove(SelectBlockParent);

                            // The anchor goes to the hit cell's x and y at z = 0, so the other
                            // children line up with the cells recorded above.
                            SelectBlockParent.transform.position = new Vector3 (hit.transform.position.x, hit.transform.position.y, 0);

                            SelectBlockParent.SetEffect(true);

                            _Score += 10;
                        }
                        else
                        {
                            // A piece that does not fit goes back to its idle animation, as below.
                            SelectBlockParent._RunType = ParentObject.AnimType.Play;
                        }

                        // The clear check runs after every drop on the board, including drops that
                        // did not fit.
                        if(MapData.CheckClear())
                        {
                            ClearGame();
                        }
                        break;

                    default:
                        SelectBlockParent._RunType = ParentObject.AnimType.Play;
                        break;
                }

                // The selection is cleared and the tray laid out again whenever the release ray
                // hits something; a release over empty space keeps holding the piece.
                SelectBlockParent = null;

                RefreshOutBlock();
            }
        }
    }
    /// <summary>
    /// 뭉텅
    /// </summary>
    private void SelectOutBlock(ParentObject SelectBlock)
    {
        SelectBlockParent = SelectBlock;

        // Stops the tray animation and restores full size and rotation, undoing the one-third tray
        // scale that RefreshOutBlock applies.
        SelectBlockParent._RunType = ParentObject.AnimType.None;

        SelectBlockParent.transform.localScale = Vector3.one;

        SelectBlockParent.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    System.Collections.IEnumerator RunTime()
    {
        while(true)
        {
            // The first loop waits at least one frame and then sends the full limit once, so
            // listeners show the starting time.
            yield return null;

            On_TimeChange?.Invoke(LimitTime);

            if (On_TimeChange !=null)
                break;
        }

        while(true)
        {
            // The countdown checks once per second; setting TimeStop ends it at the next tick.
            yield return new WaitForSeconds(1.0f);

            if (TimeStop)
                break;

            // A second that ends while a form (pause or end panel) is open is not counted.
            if (UnityBase.UI.UIManager._Instance.GetFormCount() > 0)
                continue;

            // The value sent is the time left, so with LimitTime 20 the first counted second
            // reports 19; failure fires when the elapsed count reaches the limit.
            TimeValue++;

            On_TimeChange?.Invoke(LimitTime - TimeValue);

            if (TimeValue >= LimitTime)
            {
                isPlay = false;
                On_GameFail?.Invoke();
                break;
            }
        }
    }

    System.Collections.IEnumerator AnimationEndPlay()
    {
        // Waits one second for the clear animation before ending the game or building the next
        // map.
        yield return new WaitForSeconds(1.0f);

        switch (GameMode)
        {
            case GameType.AR:
                On_GameClear?.Invoke();
                break;
            case GameType.Standard:
                // Standard mode builds a new map and turns input back on; the timer coroutine
                // keeps running with the extended LimitTime.
                InitGameMap();
                if (ClearParticle != null)
                    ClearParticle.SetActive(false);
                isPlay = true;
                break;
        }

        
    }

    private void ClearGame()
    {
        isPlay = false;

        // Hides the board and stops input before the pieces' clear animation plays.
        MapblockRoot.SetActive(false);

        On_ClearAnimation();

        switch (GameMode)
        {
            case GameType.AR:
                // In AR mode the timer stops and no rewards are given here.
                TimeStop = true;
                break;
            case GameType.Standard:
                // Standard rewards grow with the tier: at tier 2 the clear adds 200 points and at
                // least 6 seconds.
                _Score += LVD * 100;
                // Half of clears also add a random bonus in the PuzzleMin–PuzzleMax range, both
                // ends included, taken from the player's level data.
                if (UnityEngine.Random.Range(0,2) ==0)
                {
                    ExpData expData = UnityBase.Pattern.Singleton<GlobalData>._Instance.LD_ExpData.GetLevelExpData(UnityBase.Pattern.Singleton<GlobalData>._Instance.userdata.LV);

                    LimitTime += LVD * 3 + UnityEngine.Random.Range(expData.PuzzleMin, expData.PuzzleMax+1);
                }
                else
                {
                    LimitTime += LVD * 3;
                }
                    
                _HaveGameGold = 10;
                if (ClearParticle != null)
                    ClearParticle.SetActive(true);
                break;
        }

        StartCoroutine(AnimationEndPlay());
    }

    /// <summary>
    /// Integer division gives the half width, and even sizes shift by half a cell: 5 gives 2
    /// (columns at -2..2) and 4 gives 1.5 (columns at -1.5..1.5).
    /// </summary>
    private float GetStartPosition()
    {
        float result = MapData._LineCount / 2;
        if (MapData._LineCount % 2 == 0)
            result -= 0.5f;

        return result;
    }

    /// <summary>
    /// Builds one background cell per usable grid position. Columns are centred on x = 0, rows go
    /// up from y = 0, and each cell gets its map index.
    /// </summary>
    private void CreateMapBlock(int LineCount)
    {
        MapblockRoot = new GameObject();
        MapblockRoot.name = "Map";

        MapblockRoot.transform.position = Vector3.zero;

        for (int i = 0; i < LineCount; i++)
        {
            for (int j = 0; j < LineCount; j++)
            {
                // Cells whose grid value is 0 are left out of the board entirely.
                if (!MapData.CheckNonUseBlockIndex(j, i))
                {
                    GameObject TBlock = Instantiate(BlockBase.gameObject);

                    TBlock.transform.SetParent(MapblockRoot.transform);

                    TBlock.transform.localPosition = new Vector3(j -GetStartPosition(), i, 1);

                    TBlock.tag = "MapBlock";

                    // Each cell gets its own copy of the material, and MapData stores it so a hint
                    // can recolour single cells without affecting the others.
                    TBlock.GetComponent<MeshRenderer>().material = Instantiate<Material>(MapBlockColor);

                    MapData.SetBackBlock(j, i, TBlock.GetComponent<MeshRenderer>().material);

                    // Moves the thin collider 1.5 units toward negative z from the cell's z = 1,
                    // so it lies at world z -0.5.
                    TBlock.GetComponent<BoxCollider>().center = new Vector3(0, 0, -1.5f);

                    TBlock.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.1f);

                    // The name is the row-major index, e.g. column 2, row 1 on a 5-wide board
                    // gives "7".
                    TBlock.name = (j + i * MapData._LineCount).ToString();

                    Block refBlock = TBlock.GetComponent<Block>();

                    refBlock.Init(true);

                    refBlock.SetMapIndex(j, i);

                    GameObject BLineBlock = Instantiate<GameObject>(BaseLineBLock);

                    BLineBlock.transform.SetParent(TBlock.transform);

                    BLineBlock.transform.localPosition = new Vector3(0, 0, 1);
                }
            }
        }
    }

    /// <summary>
    /// Builds one piece for each number from 1 to m_PieceCount out of the grid cells carrying that
    /// number. The first cell found scanning rows bottom-up and columns left to right becomes the
    /// piece's anchor at local (0,0).
    /// </summary>
    private void CreateBlock(int LineCount, int m_PieceCount)
    {
        BlockRoot = new GameObject();

        // This clear particle is a child of BlockRoot, so it is destroyed together with the pieces
        // when the map is rebuilt.
        GameObject ClearPC =  Instantiate<GameObject>(BaseClearParticle);
        ClearPC.transform.SetParent(BlockRoot.transform);
        ClearPC.transform.localPosition = Vector3.zero;
        ClearPC.name = "ClearPc";


        BlockRoot.transform.position = Vector3.zero;

        int BaseX = 0; int BaseY = 0;

        for (int i = 1; i <= m_PieceCount; i++)
        {
            bool CheckCreate = false;
            GameObject ParentBock = new GameObject();

            ParentObject parentBase = ParentBock.AddComponent<ParentObject>();

            for (int j = 0; j < LineCount; j++)
            {
                for (int k = 0; k < LineCount; k++)
                {
                    if (MapData.GetMapBlock(k,j) == null && MapData.GetPasingData(k, j) == i)
                    {
                        // A piece is registered and hooked to the clear animation only once it has
                        // at least one cell.
                        if (!CheckCreate)
                        {
                            CheckCreate = true;

                            ParentBock.transform.SetParent(BlockRoot.transform);

                            ParentObjectList.Add(parentBase);

                            On_ClearAnimation += parentBase.On_ChildClearAnimation;

                            BaseX = k;
                            BaseY = j;
                        }

                        // The other cells get local offsets from the anchor, which can be negative
                        // in x: an anchor at (3,0) and a cell at (2,1) gives (-1,1). Piece i takes
                        // colour BlockColors[i-1].
                        CreateChildBlock(parentBase, k - BaseX, j - BaseY, BlockColors[i-1]);

                    }

                }
            }
        }


    }


    /// <summary>
    /// Creates one cell of a piece and wires it to the piece's out-of-board and clear-animation
    /// events, so both reach every child.
    /// </summary>
    private void CreateChildBlock(ParentObject parent , int localX , int localY, Material BlockColor)
    {
        GameObject NextBlock = Instantiate<GameObject>(BlockBase.gameObject);

        NextBlock.transform.SetParent(parent.transform);

        NextBlock.transform.localPosition = new Vector3(localX, localY, 0);

        NextBlock.tag = "Block";

        if (BlockColor != null)
            NextBlock.GetComponent<MeshRenderer>().material = BlockColor;

        Block refBlock = NextBlock.GetComponent<Block>();

        parent.AddChildBlock(refBlock);

        refBlock.Init(false,parent);

        GameObject TParticle = Instantiate<GameObject>(BaseParticle);

        TParticle.transform.SetParent(NextBlock.transform);

        TParticle.transform.localPosition = Vector3.zero;

        refBlock.SetEffect(TParticle);

        parent.OutBlock += refBlock.OutMapData;

        parent.On_ClearAnimation += refBlock.On_ClearAnimation;
    }

    /// <summary>
    /// 아웃 블록 목록을 갱신하는 역할
    /// </summary>
    private void RefreshOutBlock()
    {
        // Lays out the tray: it shrinks each waiting piece to one-third size and places it in one
        // of equal-width slots across the screen, at a fixed height.
        if(OutBlockList.Count > 0)
        {
            for (int i = 0; i < OutBlockList.Count; i++)
            {
                OutBlockList[i].transform.localScale = Vector3.one / 3;
            }

            // The world size of one cell is measured from the first tray piece's first two
            // children, so that piece needs at least two cells. Children one column apart and
            // 0.333 world units apart give a size of 0.333.
            ParentObject TaretObject = OutBlockList[0];
            Block BlockOne = TaretObject._ChildBlocks[0];
            Block BlockTwo = TaretObject._ChildBlocks[1];

            int XPassingCount = (int)Mathf.Abs(BlockOne.transform.localPosition.x - BlockTwo.transform.localPosition.x);
            int YPassingCount = (int)Mathf.Abs(BlockOne.transform.localPosition.y - BlockTwo.transform.localPosition.y);

            Vector3 CenterPosition = BlockOne.transform.position;

            Vector3 SidePosition = BlockTwo.transform.position;

            float CalcBlockSize = 0;

            if (XPassingCount > 0)
                CalcBlockSize = (Mathf.Abs(CenterPosition.x - SidePosition.x) / XPassingCount);
            else
                CalcBlockSize = (Mathf.Abs(CenterPosition.y - SidePosition.y) / YPassingCount);

            // Both operands are ints, so the slot width is rounded down. With 1080 pixels and 4
            // pieces each slot is 270 wide, centred at 135, 405 and so on. Slots are counted over
            // all pieces, while index i runs over the pieces still waiting.
            float LenghtValue = Screen.width / ParentObjectList.Count;

            // The tray row sits 442 pixels below the middle of the screen.
            float YPosition = (Screen.height * 0.5f) - 442;

            for (int i = 0; i < OutBlockList.Count; i++)
            {
                float XPosition = (i * LenghtValue) + (LenghtValue*0.5f);

                int LeftLength = 0, RightLength = 0;


                int DownLenghth = 0, UpLenghth = 0;

                // Finds the piece's cell bounds around the anchor; each bound starts at 0 because
                // the anchor is always at local (0,0).
                for (int j = 0; j < OutBlockList[i]._ChildBlocks.Count; j++)
                {
                    Block ChildBlock = OutBlockList[i]._ChildBlocks[j];

                    if (ChildBlock.transform.localPosition.x < LeftLength)
                        LeftLength = (int)ChildBlock.transform.localPosition.x;

                    if (ChildBlock.transform.localPosition.x > RightLength)
                        RightLength = (int)ChildBlock.transform.localPosition.x;

                    if (ChildBlock.transform.localPosition.y < DownLenghth)
                        DownLenghth = (int)ChildBlock.transform.localPosition.y;

                    if (ChildBlock.transform.localPosition.y > UpLenghth)
                        UpLenghth = (int)ChildBlock.transform.localPosition.y;
                }

                Vector3 TargetPosition = ViewCamera.ScreenToWorldPoint(new Vector3(XPosition, YPosition, 0));


                int XLenght = Mathf.Abs(LeftLength) + RightLength + 1;

                // For an even width the position is shifted by half a cell. Columns 0..1 give a
                // width of 2, a half width of 1 and an offset of 1, so the anchor goes to target
                // minus half a cell and the two cells sit evenly either side of the slot centre.
                float XFixValue = (XLenght % 2) != 0 ? 0 : CalcBlockSize * 0.5f;

                float HalfXLenght = XLenght * 0.5f;

                float XMinusValue = HalfXLenght + LeftLength;



                int YLenght = Mathf.Abs(DownLenghth) + UpLenghth + 1;

                float YFixValue = (YLenght % 2) != 0 ? 0 : CalcBlockSize * 0.5f;

                float HalfYLenght = YLenght * 0.5f;

                float YMinusValue = HalfYLenght + DownLenghth;

                OutBlockList[i].transform.position = new Vector3(TargetPosition.x - (XMinusValue * CalcBlockSize)+XFixValue, 
                    TargetPosition.y - (YMinusValue* CalcBlockSize)+YFixValue);

            }
        }
    }

    public void UseItem()
    {
        // A random piece number that still has empty cells is chosen. If none are left, nothing is
        // hinted and no gold is spent.
        List<int> BlockNumberList = MapData.GetEmptyBlock();
        // Picks a random piece number that still has uncovered cells; if none is left, nothing is
        // hinted and no gold is spent.
        if (BlockNumberList.Count <= 0)
        {
            return;
        }

        // Records 100 gold as spent, since this setter adds to the total.
        _UseItemGold = 100;

        int Index = UnityEngine.Random.Range(0, BlockNumberList.Count);

        // Gets the background materials of every cell carrying that piece number.
        List<Material> BlockList = MapData.GetEmptyMaterialList(BlockNumberList[Index]);

        StartCoroutine(EffectChange(BlockList));

    }

    System.Collections.IEnumerator EffectChange(List<Material> m_emptyBlockList)
    {
        Color HintColor = new Color(255, 0, 0);

        // Blinks the cells five times, 0.1 s on the hint colour and 0.1 s back on the base colour,
        // for about one second in all.
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < m_emptyBlockList.Count; j++)
            {
                m_emptyBlockList[j].color = HintColor;
            }

            yield return new WaitForSeconds(0.1f);

            for (int j = 0; j < m_emptyBlockList.Count; j++)
            {
                m_emptyBlockList[j].color = MapBlockColor.color;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }
}
