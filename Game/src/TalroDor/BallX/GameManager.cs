/*
 * Runs a grid-based ball and brick game in one scene. Start measures the screen, derives the cell
 * size stepX, builds the walls and configures the player, and StartGame begins the turn loop. Each
 * turn NextTurnCoroutine spawns a new line of bricks and pickups, shifts every tracked grid object
 * down one step and raises difficulty. It then ends the game or hands the player the queued extra
 * balls and starts a new turn. The player's TurnEnded callback advances the turn counter and
 * starts the next turn. The cells list and Lines track live grid objects and brick rows, and
 * collision and destroy callbacks remove entries so the loss check and row logic see only objects
 * still in play.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityBase.Pattern;
using TalroDor.Utils;
using System;

namespace TalroDor.BallX {
    public class GameManager : MonoBehaviour {
        /// <summary>
        /// Assigned in Awake and cleared in OnDestroy, so _Instance is null before Awake and after
        /// this object is destroyed.
        /// </summary>
        private static GameManager Instance;

        public static GameManager _Instance {
            get {
                return Instance;
            }
        }

        [Header("Grid Size")]
        private int numberOfRow = 8;
        /// <summary>
        /// Sets the number of spawn slots per line and the cell size: SetUpGrid divides the shorter
        /// screen side by numberOfColumn + 2, which leaves a one-cell margin on each side.
        /// </summary>
        private int numberOfColumn = 7;

        [Header("Cells Count Range")]
        private int nTurnToUpgradeMaxCellCount = 1;
        private int upgradeMaxCellCount = 2;
        private int startMaxCellCount = 2;
        private int currentMaxCellCount;
        private int nTurnToUpgradeMinCellCount = 4;
        private int upgradeMinCellCount = 1;
        private int startMinCellCount = 1;
        private int currentMinCellCount;

        [Header("Cell Texture Interpolation"), SerializeField]
        private Color[] cellColors;

        [SerializeField] private int colorStep = 10;

        [Header("Spawn Probabilities")]
        [SerializeField] private float brickProbability = 0.3f;
        [SerializeField] private float powerUpProbability = 0.2f;
        [SerializeField] private float emptyProbabilty = 0.2f;
        private float maxSpawnProbability;

        [Header("Cells"), SerializeField] private Cell[] brickPrefabs;

        /// <summary>
        /// Weights parallel to brickPrefabs. Start throws if the two arrays differ in length.
        /// </summary>
        [SerializeField] private float[] brickProbabilities;
        private float maxCellProbability;

        [Header("PowerUps"), Range(0, 1)]
        private float addBallProbability = 0.75f;

        [SerializeField] private AddBall addBallPrefab;
        [SerializeField] private AddCoin addCoinPrefab;

        [Header("Wall Colliders"), SerializeField]
        private BoxCollider2D leftWall;

        [SerializeField] private BoxCollider2D rightWall;
        [SerializeField] private BoxCollider2D bottomWall;
        [SerializeField] private BoxCollider2D topWall;
        [SerializeField] private Transform background;

        [Header("Player"), SerializeField] private Player player;


        [SerializeField]
        private AudioSource source;
        [SerializeField]
        private AudioClip gameOver;

        private Rect screenRect;

        private float stepX;

        /// <summary>
        /// Holds every brick and pickup transform under gridContainer. MoveGrid shifts them each
        /// turn and CheckLoose scans them.
        /// </summary>
        private List<Transform> cells;
        private Transform gridContainer;

        /// <summary>
        /// The player's spawn line. SetUpGrid sets it and SetUpLevelBounds replaces it.
        /// </summary>
        private Vector3 bottomLimit;

        private int nTurn;
        /// <summary>
        /// Counts balls queued by AddBall pickups, seeded from level data in Start. They are
        /// granted at the start of the next turn and the counter is then reset.
        /// </summary>
        private int ballToAddCount;

        /// <summary>
        /// block BTN
        /// </summary>
        bool TurnMoveState = false;

        private int HaveGameGold = 0;
        private int UseItemGold = 0;

        /// <summary>
        /// Brick rows in spawn order, so index 0 is the oldest and lowest row. Only bricks are
        /// added here; pickups live only in cells.
        /// </summary>
        private List<List<Cell>> Lines = new List<List<Cell>>();


        [SerializeField]
        private PetControll Pet;

        private Vector3 TopWallLIne;
        public Vector3 _TopWall { get { return TopWallLIne; } }


        public Vector3 _bottomLimit { get { return bottomLimit; } }
        public int _nTurn { get { return nTurn; } }
        /// <summary>
        /// The setter adds the assigned value instead of storing it, so `_HaveGameGold = 10` adds
        /// 10. It then raises On_Change_Gold with (used, have).
        /// </summary>
        public int _HaveGameGold {
            get { return HaveGameGold; }
            private set { HaveGameGold += value; On_Change_Gold.Invoke(_UseItemGold, _HaveGameGold); }
        }

        /// <summary>
        /// Like _HaveGameGold, assignment adds to the total and raises On_Change_Gold.
        /// </summary>
        public int _UseItemGold {
            get { return UseItemGold; }
            private set { UseItemGold += value; On_Change_Gold.Invoke(_UseItemGold, _HaveGameGold); }
        }

        /// <summary>
        /// These events start with empty delegates so they can be invoked without null checks.
        /// </summary>
        public event Action On_Game_End = delegate { };
        public event Action<int> On_Change_Line = delegate { };
        public event Action <int> On_Change_BallCount = delegate { };
        public event Action< int,int> On_Change_Gold = delegate { };

        private void Awake() {
            Instance = this;
        }

        /// <summary>
        /// The setup order matters. SetUpScreen fills screenRect, which SetUpGrid needs for stepX.
        /// SetUpLevelBounds positions the gridContainer that SetUpGrid creates. SetUpPlayer scales
        /// the player by stepX.
        /// </summary>
        private void Start() {
            if (brickPrefabs.Length != brickProbabilities.Length) {
                throw new System.Exception("Cell Prefabs and Probabilities don't have the same length !");
            }
            
            SetUpScreen();
            SetUpGrid();
            SetUpLevelBounds();
            SetUpPlayer();
            // The first NextTurn after StartGame grants this level-based number of balls.
            this.ballToAddCount = Singleton<GlobalData>._Instance.LD_ExpData.GetLevelExpData(Singleton<GlobalData>._Instance.userdata.LV).BlikBallCount;
        }

        private void OnDestroy() {
            Instance = null;
        }


        /// <summary>
        /// Resets the turn and count range, places the player, then runs the first turn. Start must
        /// already have set up the player and grid.
        /// </summary>
        public void StartGame() {
            nTurn = 1;
            currentMinCellCount = startMinCellCount;
            currentMaxCellCount = startMaxCellCount;

            StartPlayer();
            NextTurn();
        }

        private void SetUpGrid() {
            // For a screen 5.4 wide and 9.6 tall, stepX = 5.4 / 9 = 0.6.
            stepX = Mathf.Min(screenRect.width, screenRect.height) / (numberOfColumn + 2);

            gridContainer = new GameObject("Grid").transform;
            cells = new List<Transform>();

            for (int index = 0; index < brickProbabilities.Length; index++) {
                maxCellProbability += brickProbabilities[index];
            }

            maxSpawnProbability = brickProbability + powerUpProbability + emptyProbabilty;

            // A provisional value: gridContainer is still at the origin, so y = -(7 + 1.5) *
            // stepX. SetUpLevelBounds overwrites it.
            this.bottomLimit = new Vector3(0, gridContainer.position.y - ((numberOfColumn + 1.5f) * stepX), 0);
        }

        /// <summary>
        /// Each new line is placed at row 0 of the grid, and MoveGrid shifts it down in the same
        /// turn. With the default weights the roll lies in [0, 0.7): below 0.3 gives a brick,
        /// 0.3–0.5 a power-up, and 0.5–0.7 leaves the slot empty.
        /// </summary>
        void CreateLine() {
            //Create one more row
            float rand;
            float threshold;
            List<Cell> Line = new List<Cell>();
            for (int x = 0; x < numberOfColumn; x++) {
                threshold = brickProbability;
                rand = UnityEngine.Random.Range( 0, maxSpawnProbability );
                if (rand < threshold) {
                    //Create a Brick
                    Line.Add(CreateBrick(x, 0));
                    continue;
                }

                threshold += powerUpProbability;
                if (rand < threshold) {
                    //Create PowerUp
                    CreatePowerUp(x, 0);
                    continue;
                }
            }

            Lines.Add(Line);
        }

        void MoveGrid() {
            //Move grid one step on Oy
            foreach (Transform cell in cells) {
                // Each target is one stepX lower. The 0.5f here matches the 0.5 second wait in
                // NextTurnCoroutine before the player gets control.
                Vector3 targetPosition = cell.position - (Vector3.up * stepX);
                cell.DOMove(cell.position, targetPosition, 0.5f);
            }
        }

        void NextTurn() {
            // Drops fully cleared rows first, so Lines[0] is the oldest row that still holds a
            // brick.
            RemoveLineLog();

            StartCoroutine(NextTurnCoroutine());
        }
        IEnumerator NextTurnCoroutine() {
            // Stays true for the whole coroutine. UseItem refuses to run while it is set.
            TurnMoveState = true;
            CreateLine();

            MoveGrid();

            UpgradeDifficulty();

            if (CheckLoose()) {
                // On a loss, queued balls are discarded.
                ballToAddCount = 0;
                if (Singleton<GlobalData>._Instance._EffectState) {
                    source.PlayOneShot(gameOver);
                }
                yield return new WaitForSeconds(0.5f);
                GameOver();
            } else {
                yield return new WaitForSeconds(0.5f);
                // Queued balls are granted and the new count is broadcast. The counter is reset
                // before the player's turn starts.
                for (int index = 0; index < ballToAddCount; index++) {
                    player.AddBall();
                }
                On_Change_BallCount(player._ballsCount);


                ballToAddCount = 0;
                player.StartTurn();
            }
            TurnMoveState = false;

            PetAnimControll();
        }

        void PetAnimControll() {
            if (this.Pet != null) {
                if (Lines.Count > 0 && Lines[0].Exists(m => m != null)) {
                    List<Cell> nearCells = Lines[0];
                    Cell targetCell = nearCells.Find(m => m != null);
                    // Turns the oldest row's position into a row index. For example, localY -4.2
                    // with stepX 0.6 gives y = 7, which plays BHigh; 4 to 6 plays BMiddle, and
                    // anything lower plays Bnomal.
                    int y = (int)Mathf.Abs(targetCell.transform.localPosition.y / stepX);
                    if (y > 6) {
                        string status = "BHigh";
                        // BHigh is not restarted while BHigh or BHighLoop is already playing.
                        if (!this.Pet.IsPlayAnimation(status)&& !this.Pet.IsPlayAnimation("BHighLoop")) {
                            Debug.Log(status);
                            this.Pet.PlayAnimation(status);
                        }
                    } else if (y > 3) {
                        string status = "BMiddle";
                        if (!this.Pet.IsPlayAnimation(status)) {
                            Debug.Log(status);
                            this.Pet.PlayAnimation(status);
                        }
                    } else {
                        string status = "Bnomal";
                        if (!this.Pet.IsPlayAnimation(status)) {
                            Debug.Log(status);
                            this.Pet.PlayAnimation(status);
                        }
                    }
                } else {
                    // With no row holding a brick, the pet returns to its normal animation.
                    string status = "Bnomal";
                    if (!this.Pet.IsPlayAnimation(status)) {
                        Debug.Log(status);
                        this.Pet.PlayAnimation(status);
                    }
                    
                }
            }

        }


        void GameOver() {
            On_Game_End();
        }

        void DisplayPlayer(bool isShown) {
            player.gameObject.SetActive(isShown);
        }

        //Increase spawn probability of cells in order to increase difficulty
        void UpgradeDifficulty() {
            // With the defaults, the max bound grows by 2 every turn and the min bound by 1 on
            // turns 4, 8 and so on. This runs after CreateLine, so turn 1 bricks use 1–2 and turn
            // 2 bricks use 1–4.
            if (nTurn % nTurnToUpgradeMinCellCount == 0) {
                currentMinCellCount += upgradeMinCellCount;
            }

            if (nTurn % nTurnToUpgradeMaxCellCount == 0) {
                currentMaxCellCount += upgradeMaxCellCount;
            }
        }

        //If any column does not have an empty row the player loose
        bool CheckLoose() {
            // An empty grid can never lose.
            if (cells.Count == 0) {
                return false;
            }

            // Pickables are skipped. The first other cell in list order decides the result: if its
            // downward ray hits nothing the game continues, and it is a loss only if the first hit
            // carries the floor tag.
            for (int index = 0; index < cells.Count; index++) {
                if (cells[index].CompareTag(Constants.PICKABLE_TAG)) {
                    continue;
                }

                Vector3 pos = cells[index].position;

                // Excludes layers 9 and 10 from the raycast. The ray reaches 2.25 cells below the
                // cell.
                int layerMask = ~((1 << 9) | (1 << 10));
                RaycastHit2D hit = Physics2D.Raycast(pos, -Vector3.up, stepX * 2.25f, layerMask);

                if (!hit) {
                    return false;
                }

                return hit.collider.CompareTag(Constants.FLOOR_TAG);
            }

            return false;
        }

        /// <summary>
        /// Subscribed to player.TurnEnded in SetUpPlayer. LastLineClear also reaches it through
        /// that delegate.
        /// </summary>
        void OnTurnEnded() {
            nTurn++;
            On_Change_Line(nTurn);
            NextTurn();
        }

        /// <summary>
        /// The pickup registers its collision handler and is added to cells, but it is not added to
        /// any line in Lines.
        /// </summary>
        void CreatePowerUp(int x, int y) {
            float random = UnityEngine.Random.value;
            Transform pickable;
            if (random < addBallProbability) {
                AddBall addBall = Instantiate(addBallPrefab);
                addBall.OnCollision += AddBall_OnCollision;
                pickable = addBall.transform;
            } else {
                AddCoin addCoin = Instantiate(addCoinPrefab);
                addCoin.OnCollision += AddCoin_OnCollision;
                pickable = addCoin.transform;
            }

            pickable.SetParent(gridContainer);
            pickable.localPosition = GetPositionFromModel(x, y);
            pickable.localScale *= stepX;

            cells.Add(pickable);
        }

        private void AddBall_OnCollision(AddBall sender) {
            cells.Remove(sender.transform);
            // The ball is not given right away; it is granted when the next turn starts.
            ballToAddCount++;
        }
        private void AddCoin_OnCollision(AddCoin sender) {
            this._HaveGameGold = 10;
            cells.Remove(sender.transform);
        }
        /// <summary>
        /// Lets other code unregister a grid object so MoveGrid and CheckLoose stop using it.
        /// </summary>
        public void DestroyItem(Transform item) {
            cells.Remove(item);
        }


        Cell CreateBrick(int x, int y) {
            // A weighted pick. With weights [0.5, 0.3, 0.2] and a roll of 0.65, the running total
            // 0.5 is not exceeded but 0.8 is, so prefab 1 is chosen.
            float currentCellProbabilty = UnityEngine.Random.Range(0, maxCellProbability);

            float currentSpawnProbability = 0f;
            Cell cell = null;
            int index;
            for (index = 0; index < brickPrefabs.Length; index++) {
                currentSpawnProbability += brickProbabilities[index];
                if (currentCellProbabilty < currentSpawnProbability) {
                    cell = Instantiate(brickPrefabs[index]);
                    break;
                }
            }

            cell.transform.SetParent(gridContainer);
            cell.gameObject.name = cell.gameObject.name + "_" + x.ToString();
            cell.transform.localScale *= stepX;
            cell.transform.localPosition = GetPositionFromModel(x, y);
            cell.OnDestroyedByBall += Cell_OnDestroyedByBall;
            cells.Add(cell.transform);

            // The integer Random.Range excludes its upper bound, hence the +1. A range of 1..2
            // yields 1 or 2.
            int count = UnityEngine.Random.Range(currentMinCellCount, currentMaxCellCount + 1);
            cell._count = count;
            cell.SetCount(count);
            cell.SetColors(cellColors, colorStep);
            return cell;
        }

        /// <summary>
        /// Expects the sender to be a MonoBehaviour so its transform can be removed from cells.
        /// </summary>
        private void Cell_OnDestroyedByBall(IHitableByBall sender) {
          MonoBehaviour mono = (MonoBehaviour)sender;
            cells.Remove(mono.transform);
        }

        Vector3 GetPositionFromModel(int x, int y) {
            // Column 0 sits one cell right of the grid origin and rows go downward. With stepX
            // 0.6, (3, 0) maps to (2.4, 0, 0).
            return new Vector3(stepX + x * stepX, (-y * stepX), 0.0f);
        }

        /// <summary>
        /// Depends on stepX and screenRect, so it must run after SetUpGrid. It subscribes
        /// OnTurnEnded to the player's turn end.
        /// </summary>
        void SetUpPlayer() {
            player.transform.localScale *= stepX;
            player.Speed = 10.0f;
            player.SpawnFrequency = 0.1f;
            player.BallScale = stepX;
            player.ScreenRect = screenRect;
            player.SetUpTrajectoryDots();

            player.TurnEnded += OnTurnEnded;
        }

        void StartPlayer() {
            // Relies on bottomLimit having already been placed by SetUpLevelBounds.
            player.transform.position = this.bottomLimit;
            player.SetUpBalls();
            DisplayPlayer(true);
            On_Change_BallCount(player._ballsCount);
        }

        void SetUpScreen() {
            screenRect = CameraTools.GetScreenRect();
        }

        void SetUpLevelBounds() {
            Camera camera = Camera.main;

            // Example: orthographicSize 5 gives screenHeight 10. With stepX 0.6, height = 9 × 0.6
            // = 5.4, so totalSpace is 4.6 and the padding is 2.3 above and below.
            float screenHeight = 2 * camera.orthographicSize;

            float height = (numberOfRow + 1) * this.stepX;

            float totalSpace = screenHeight - height;

            float downPadding = totalSpace / 2;
            float originOffset = totalSpace / 2;

            float halfCell = this.stepX / 2;

            this.gridContainer.position = new Vector3(screenRect.xMin + halfCell, screenRect.yMax - halfCell - originOffset);
            this.bottomLimit = new Vector3(0, screenRect.yMin + downPadding, 0);

            Vector2 horizontal = new Vector2(screenRect.width + 1, 0.1f);
            Vector2 vertical = new Vector2(0.1f, screenRect.height + 1);

            topWall.transform.position = new Vector3(0, screenRect.yMax - originOffset, 0);
            topWall.size = horizontal;
            this.TopWallLIne = topWall.transform.position;

            // The bottom wall sits an eighth of a cell below the player's line.
            bottomWall.transform.position = this.bottomLimit - 0.125f * this.stepX * Vector3.up;
            bottomWall.size = horizontal;

            leftWall.transform.position = new Vector3(screenRect.xMin, 0, 0);
            leftWall.size = vertical;

            rightWall.transform.position = new Vector3(screenRect.xMax, 0, 0);
            rightWall.size = vertical;

            // This scale is used only to place the side walls at the background's edges, inset by
            // half a cell. Later lines replace it.
            background.localScale = new Vector3(Mathf.Min(screenRect.width, screenRect.height) + 0.6f, height + 0.6f,0);

            background.transform.position = (topWall.transform.position + bottomWall.transform.position)/2;
            leftWall.transform.position = new Vector3(-(background.localScale.x / 2) + halfCell, 0, 0);
            rightWall.transform.position = new Vector3((background.localScale.x / 2) - halfCell, 0, 0 );
            gridContainer.position = new Vector3( -(background.localScale.x/2) + halfCell , screenRect.yMax - halfCell - originOffset );
            // This last assignment decides gridContainer's final position.
            this.gridContainer.position = new Vector3(screenRect.xMin + halfCell, screenRect.yMax - halfCell - originOffset);

            background.transform.localPosition = new Vector3(background.transform.localPosition.x, this.background.transform.localPosition.y,2);
            // The background ends at a uniform scale of 0.5 with local z 2.
            background.transform.localScale = Vector3.one * 0.5f;

            float tickness = 1.0f;

            // Walls are widened to a thickness of 1 and then moved outward by half of that, so
            // their inner faces stay on the lines computed above.
            bottomWall.size = new Vector2(screenRect.width + 1, tickness);
            topWall.size = new Vector2(screenRect.width + 1, tickness);
            leftWall.size = new Vector2(tickness, leftWall.size.y);
            rightWall.size = new Vector2(tickness, rightWall.size.y);

            bottomWall.transform.position = new Vector3(bottomWall.transform.position.x, bottomWall.transform.position.y - tickness * 0.5f, bottomWall.transform.position.z);
            topWall.transform.position = new Vector3(topWall.transform.position.x, topWall.transform.position.y + tickness * 0.5f, topWall.transform.position.z);
            leftWall.transform.position = new Vector3(leftWall.transform.position.x - tickness * 0.5f , leftWall.transform.position.y, leftWall.transform.position.z);
            rightWall.transform.position = new Vector3(rightWall.transform.position.x + tickness * 0.5f, rightWall.transform.position.y, rightWall.transform.position.z);
        }

        public void UseItem() {
            // Allowed only between turns once every ball has stopped. It adds 150 to the used
            // gold, clears up to two oldest rows and ends the turn.
            if (TurnMoveState == false && player.AllBallsStoped) {
                this._UseItemGold = 150;
                LastLineClear();
            }

        }

        void RemoveLineLog() {
            // A row is removed once every entry compares equal to null, which Unity reports for
            // destroyed objects.
            Lines.RemoveAll(m => {
                return !m.Exists(c => c != null);
            });
        }

        /// <summary>
        /// Takes up to the two oldest rows, calls BlikDestroy on each brick still present and drops
        /// the rows from Lines. Invoking player.TurnEnded then runs OnTurnEnded, which starts the
        /// next turn.
        /// </summary>
        void LastLineClear() {
            List<List<Cell>> targetLines = new List<List<Cell>>();
            if (Lines.Count > 0) {
                targetLines.Add(Lines[0]);
                if (Lines.Count > 1) {
                    targetLines.Add(Lines[1]);
                }
            }


            for (int lineIndex = 0; lineIndex < targetLines.Count; lineIndex++) {
                for (int index = 0; index < targetLines[lineIndex].Count; index++) {
                    if (targetLines[lineIndex][index] != null)
                        targetLines[lineIndex][index].BlikDestroy();
                }
                Lines.Remove(targetLines[lineIndex]);
            }
            player.TurnEnded();
        }
    }
}
