// Host example: s_GameBlik, the brick ball game (UIGameBlik with its forms; GameManager with its bricks, pickups,
// walls, player and pet; InputManager; an orthographic camera) and the ball game's prefabs.
using TalroDor.BallX;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Register stores builders for the ball game's prefabs and its scene. Build then fills the
    /// game's serialized fields by name through StandIn.SetField, so each string must match a field
    /// on that component.
    /// </summary>
    static class Blik
    {
        // Layers the game's loss check casts past: bricks (its ray starts inside one) and pickups.
        const int BrickLayer = 9, PickupLayer = 10;

        public static void Register()
        {
            // Cell and CellRound differ only in their collider shape.
            StandIn.RegisterPrefab("BallX/Cell", () => Brick("Cell", typeof(BoxCollider2D)));
            StandIn.RegisterPrefab("BallX/CellRound", () => Brick("CellRound", typeof(CircleCollider2D)));
            StandIn.RegisterPrefab("BallX/AddBall", () => Pickup(typeof(AddBall)));
            StandIn.RegisterPrefab("BallX/AddCoin", () => Pickup(typeof(AddCoin)));
            // A ball carries no collider: it casts from its own centre against everything.
            StandIn.RegisterPrefab("BallX/Ball", () => Scaled(Ui.Add(null, "Ball", typeof(Ball)), 0.3f));
            StandIn.RegisterPrefab("BallX/Dot", () => Scaled(Ui.Add(null, "Dot"), 0.15f));
            // The scene is registered under the enum member's name, s_GameBlik.
            StandIn.RegisterScene(nameof(SceneName.s_GameBlik), Build);
        }

        static void Build()
        {
            // An orthographic size of 5 shows 10 world units top to bottom, centred on the origin,
            // from 10 units back.
            Camera cam = Ui.Basics();
            cam.orthographic = true;
            cam.orthographicSize = 5;
            cam.transform.position = new Vector3(0, 0, -10);

            Ui.Add(null, "InputManager", typeof(InputManager));
            GameObject player = Ui.Add(null, "Player", typeof(Player));
            // These Resources.Load calls return the prefabs registered above, so Register must run
            // before the scene is built.
            StandIn.SetField(player.GetComponent<Player>(), "ballPrefab", Resources.Load<Ball>("BallX/Ball"));
            StandIn.SetField(player.GetComponent<Player>(), "dotPrefab", Resources.Load<GameObject>("BallX/Dot"));
            PetControll pet = Pets.Controll(null);
            // The pet sits near the top of the view, at y 3.9 within the camera's range of -5 to
            // 5.
            pet.transform.position = new Vector3(0, 3.9f, 0);

            GameManager gm = Ui.Add(null, "GameManager", typeof(GameManager), typeof(AudioSource)).GetComponent<GameManager>();
            StandIn.SetField(gm, "cellColors", new[] { new Color(1f, 0.85f, 0.3f), new Color(1f, 0.45f, 0.2f), new Color(0.85f, 0.1f, 0.35f) });
            StandIn.SetField(gm, "brickPrefabs", new[] { Resources.Load<Cell>("BallX/Cell"), Resources.Load<Cell>("BallX/CellRound") });
            // The two probabilities pair by index with brickPrefabs, 3 for Cell and 1 for
            // CellRound.
            StandIn.SetField(gm, "brickProbabilities", new[] { 3f, 1f });
            StandIn.SetField(gm, "addBallPrefab", Resources.Load<AddBall>("BallX/AddBall"));
            StandIn.SetField(gm, "addCoinPrefab", Resources.Load<AddCoin>("BallX/AddCoin"));
            foreach (string wall in new[] { "leftWall", "rightWall", "bottomWall", "topWall" })
            {
                // Each field name becomes the object name with its first letter raised, so
                // "leftWall" becomes "LeftWall".
                GameObject go = Ui.Add(null, char.ToUpper(wall[0]) + wall.Substring(1), typeof(BoxCollider2D));
                // Only the bottom wall gets FLOOR_TAG. The other walls keep their default tag.
                go.tag = wall == "bottomWall" ? Constants.FLOOR_TAG : go.tag;
                StandIn.SetField(gm, wall, go);
            }
            StandIn.SetField(gm, "background", Ui.Add(null, "Background").transform);
            StandIn.SetField(gm, "player", player);
            StandIn.SetField(gm, "source", gm.GetComponent<AudioSource>());
            StandIn.SetField(gm, "gameOver", Resources.Load<AudioClip>("Sound/GameOver"));
            StandIn.SetField(gm, "Pet", pet);

            // FormBlikBase and RankingPanel start active. Ui.Off leaves FormBlikClear and
            // PausePanel inactive until they are opened.
            GameObject root = Ui.Add(null, "UIGameBlik", typeof(UIGameBlik));
            GameObject form = Ui.Add(root, "FormBlikBase", typeof(FormBlikBase));
            Ui.Add(form, "btn_Pause", typeof(Button));
            Ui.Add(form, "btn_UseItem", typeof(Button));
            Ui.Text(form, "LineText", "");
            Ui.Text(form, "BallCountText", "");
            // The coin and notice texts sit on a child named "Text" under their own objects.
            Ui.Text(Ui.Add(form, "CoinSpcae"), "Text", "");
            Ui.Text(Ui.Add(form, "NoticeText"), "Text", "");
            GameObject clear = Ui.Off(Ui.Add(root, "FormBlikClear", typeof(FormBlikClear)));
            foreach (string name in new[] { "btn_face", "btn_kakao", "btn_Retry", "btn_Exit" })
            {
                Ui.Add(clear, name, typeof(Button));
            }
            GameObject pause = Ui.Off(Ui.Add(root, "PausePanel", typeof(FormPause)));
            foreach (string name in new[] { "btn_Resume", "btn_Retry", "btn_Exit" })
            {
                Ui.Add(pause, name, typeof(Button));
            }
            GameObject ranking = Ui.Add(root, "RankingPanel", typeof(RankingData));
            Ui.Text(ranking, "tx_Rank", "");
            Ui.Text(ranking, "tx_Score", "");
        }

        /// <summary>A brick a little under one cell wide (the game scales it by the step), tinted and showing its count.</summary>
        static GameObject Brick(string name, System.Type collider)
        {
            GameObject brick = Ui.Add(null, name, typeof(Cell), typeof(MeshRenderer), collider);
            // The brick layer lets the loss check's cast pass through the brick its ray starts in.
            brick.layer = BrickLayer;
            // The child TextMesh "Count" is where a brick's number is shown.
            Ui.Add(brick, "Count", typeof(TextMesh));
            // A scale of 0.95 leaves a thin gap between neighbouring bricks.
            return Scaled(brick, 0.95f);
        }

        static GameObject Pickup(System.Type type)
        {
            // Each pickup is named after its component type, e.g. "AddBall".
            GameObject item = Ui.Add(null, type.Name, type, typeof(CircleCollider2D));
            item.layer = PickupLayer;
            item.tag = Constants.PICKABLE_TAG;
            // The pickup's collider radius is 0.25 world units.
            item.GetComponent<CircleCollider2D>().radius = 0.25f;
            return item;
        }

        static GameObject Scaled(GameObject go, float scale)
        {
            // The scale is uniform on all three axes.
            go.transform.localScale = Vector3.one * scale;
            return go;
        }
    }
}
