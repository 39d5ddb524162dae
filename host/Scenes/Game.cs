// Host example: s_Game (UIGame, the block puzzle) and s_ARGame (UIAR, the AR round), both played by GameManger:
// its block prefabs and colours, the orthographic camera over the grid and the row of waiting pieces, and the UI.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    static class Game
    {
        public static void Register()
        {
            StandIn.RegisterPrefab("Puzzle/Block", () =>
            {
                GameObject block = Ui.Add(null, "Block", typeof(Block), typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody));
                Rigidbody body = block.GetComponent<Rigidbody>();
                body.isKinematic = true;
                body.useGravity = false;
                return block;
            });
            StandIn.RegisterPrefab("Puzzle/LineBlock", () => Ui.Add(null, "LineBlock", typeof(MeshRenderer)));
            // The effects play while their object is active: a placed piece's sparkle and the clear burst.
            StandIn.RegisterPrefab("Puzzle/Particle", () => Ui.Off(Ui.Add(null, "Particle")));
            StandIn.RegisterPrefab("Puzzle/ClearParticle", () => Ui.Off(Ui.Add(null, "ClearParticle")));
            StandIn.RegisterScene(nameof(SceneName.s_Game), () => Build(GameManger.GameType.Standard));
            StandIn.RegisterScene(nameof(SceneName.s_ARGame), () => Build(GameManger.GameType.AR));
        }

        /// <summary>
        /// Builds either round from one routine: mode picks the UI root, the state panel's score
        /// flag and the mode-only objects, while the camera, GameManger and the clear and pause
        /// panels are shared.
        /// </summary>
        static void Build(GameManger.GameType mode)
        {
            // Drives every mode-specific choice below: the UI root's name and component, the
            // ScoreStae flag passed to StatePanel, and which of the two branches at the end runs.
            bool ar = mode == GameManger.GameType.AR;
            // Grids are at most 5 cells wide from y = 0 up; the waiting row is 442 px below the screen's middle.
            Camera camera = Ui.Basics();
            // With orthographicSize 6 the view is 12 world units tall; centred at y = 1 it runs
            // from y = -5 to y = 7.
            camera.orthographic = true;
            camera.orthographicSize = 6;
            camera.transform.position = new Vector3(0, 1, -10);

            // Scripts start in the order their objects were made: GameManger deals its map before the UI starts the
            // round, and GameStatePanel (moved under the UI below) finds its texts before UIAR writes the notice.
            GameManger manager = Ui.Add<GameManger>(null, "GameManger");
            // These field names are passed as strings and must match GameManger's fields exactly
            // as spelled, "BaseLineBLock" included.
            StandIn.SetField(manager, "GameMode", mode);
            // Each path loaded here is one Register gives a factory for, so a path changed on
            // either side must change on both.
            StandIn.SetField(manager, "BlockBase", Resources.Load<Block>("Puzzle/Block"));
            StandIn.SetField(manager, "BaseLineBLock", Resources.Load<GameObject>("Puzzle/LineBlock"));
            StandIn.SetField(manager, "BaseParticle", Resources.Load<GameObject>("Puzzle/Particle"));
            StandIn.SetField(manager, "BaseClearParticle", Resources.Load<GameObject>("Puzzle/ClearParticle"));
            // Seven colours in the order red, orange (1, 0.5, 0), yellow, green, cyan, blue,
            // magenta; ConvertAll keeps that order in the seven Materials, all named "BlockColor".
            Color[] colors = { Color.red, new Color(1, 0.5f, 0), Color.yellow, Color.green, Color.cyan, Color.blue, Color.magenta };
            StandIn.SetField(manager, "BlockColors", System.Array.ConvertAll(colors, c => new Material { name = "BlockColor", color = c }));
            StandIn.SetField(manager, "MapBlockColor", new Material { name = "MapBlockColor", color = Color.gray });
            // The panel is made before the UI root so its scripts start first; !ar makes ScoreStae
            // true only in the standard round.
            GameObject state = StatePanel(!ar);

            GameObject root = Ui.Add(null, ar ? "UIAR" : "UIGame", ar ? typeof(UIAR) : typeof(UIGame));
            ClearPanel(root);
            GameObject pause = Ui.Off(Ui.Add(root, "PausePanel", typeof(FormPause)));
            Ui.Add(pause, "btn_Resume", typeof(Button));
            Ui.Add(pause, "btn_Retry", typeof(Button));
            Ui.Add(pause, "btn_Exit", typeof(Button));
            // Passing false to SetParent keeps the panel's local position, rotation and scale;
            // SetAsFirstSibling puts it first among the root's children, so later siblings such as
            // the clear and pause panels draw over it.
            state.transform.SetParent(root.transform, false);
            state.transform.SetAsFirstSibling();
            if (ar)
            {
                // AR only: the result item panel, an animated box at (0, 2, 0) and an ARCamera
                // object, none of which the standard round has.
                GameObject result = Ui.Off(Ui.Add(root, "ResultItemPanel", typeof(FromResultItem)));
                Ui.Add(result, "Icon", typeof(Image));
                Ui.Text(result, "TitleText", "");
                Ui.Text(result, "DateText", "");
                Ui.Text(result, "PointLimText", "");
                Ui.Add(result, "btn_OK", typeof(Button));
                GameObject box = Ui.Off(Ui.Add(null, "Box", typeof(MeshRenderer)));
                box.transform.position = new Vector3(0, 2, 0);
                Animator animator = box.AddComponent<Animator>();
                animator.loopingStates.Add(animator.defaultState);
                // Box is a field UIAR exposes and is assigned directly; ARCamera is set by name
                // like GameManger's fields.
                root.GetComponent<UIAR>().Box = box;
                StandIn.SetField(root.GetComponent<UIAR>(), "ARCamera", Ui.Add(null, "ARCamera", typeof(Camera)));
            }
            else
            {
                // Standard only: the hint button, the ranking panel, and a ParticleRoot at (0, 2,
                // 0) that GameManger receives; the AR round never sets ParticleRoot.
                Ui.Add(root, "btn_Hint", typeof(Button));
                GameObject ranking = Ui.Add(root, "RankingPanel", typeof(RankingData));
                Ui.Text(ranking, "tx_Rank", "");
                Ui.Text(ranking, "tx_Score", "");
                GameObject particles = Ui.Add(null, "ParticleRoot");
                particles.transform.position = new Vector3(0, 2, 0);
                StandIn.SetField(manager, "ParticleRoot", particles);
            }
        }

        /// <summary>GameStatePanel (FormGameScore): gold, time, score (standard round only), pause, notice, time warning.</summary>
        static GameObject StatePanel(bool score)
        {
            // The panel's children are found by name, so "CoinSpcae", "Time", "Score",
            // "btn_Pause", "NoticeText" and "TimeLimit" must keep these spellings.
            GameObject state = Ui.Add(null, "GameStatePanel", typeof(FormGameScore));
            state.GetComponent<FormGameScore>().ScoreStae = score;
            Ui.Add(state, "Image", typeof(Image));
            Ui.Text(Ui.Add(state, "CoinSpcae"), "Text", "0");
            Ui.Text(state, "Time", "0");
            Ui.Text(state, "Score", "0");
            Ui.Add(state, "btn_Pause", typeof(Button));
            Ui.Text(Ui.Add(state, "NoticeText"), "Text", "");
            GameObject limit = Ui.Off(Ui.Add(state, "TimeLimit", typeof(Image), typeof(Animation), typeof(TimeLimitAnim)));
            // The clip is registered under the name "LimitAnim", and TimeLimitAnim gets the same
            // Animation component through its Anim field.
            limit.GetComponent<Animation>().AddClip(new AnimationClip(), "LimitAnim");
            limit.GetComponent<TimeLimitAnim>().Anim = limit.GetComponent<Animation>();
            return state;
        }

        /// <summary>ARGameClearPanel (FormClear): every part starts hidden; SetClearStyle shows the ones of its style.</summary>
        static void ClearPanel(GameObject root)
        {
            GameObject clear = Ui.Off(Ui.Add(root, "ARGameClearPanel", typeof(FormClear)));
            GameObject bg = Ui.Off(Ui.Add(clear, "ClearBG"));
            Ui.Text(Ui.Add(bg, "Ribbon"), "Text", "");
            // The Light rotates at Speed 2 through UISpriteRotationAnimation.
            StandIn.SetField(Ui.Add(bg, "Light", typeof(Image), typeof(UISpriteRotationAnimation)).GetComponent<UISpriteRotationAnimation>(), "Speed", 2f);
            GameObject fail = Ui.Off(Ui.Add(clear, "FailBG"));
            // The fail cat starts on awake and loops through two sprites, FailCat1 then FailCat2.
            UISpriteAnimation cat = Ui.Add<UISpriteAnimation>(fail, "Cat");
            cat.AwakeStart = true;
            cat.isLoop = true;
            cat.SpriteList.Add(new Sprite { name = "FailCat1" });
            cat.SpriteList.Add(new Sprite { name = "FailCat2" });
            GameObject result = Ui.Off(Ui.Add(clear, "ResultPanel"));
            UISpriteScaleAnimation pulse = Ui.Add(result, "ResultEffect", typeof(Image), typeof(Button), typeof(UISpriteScaleAnimation)).GetComponent<UISpriteScaleAnimation>();
            // The result effect scales from 1 to 1.2 over 0.5 with PingPong set, so it goes back
            // and forth between the two sizes.
            StandIn.SetField(pulse, "MoveTIme", 0.5f);
            StandIn.SetField(pulse, "StartScale", Vector3.one);
            StandIn.SetField(pulse, "EndScale", Vector3.one * 1.2f);
            StandIn.SetField(pulse, "PingPong", true);
            Ui.Add(result, "ResultItem", typeof(Image));
            StandIn.SetField(Ui.Add(result, "TouchHint", typeof(Image), typeof(UISpriteAlphaAnimation)).GetComponent<UISpriteAlphaAnimation>(), "MoveTIme", 1f);
            Ui.Text(Ui.Off(Ui.Add(clear, "ScorePanel")), "Text", "");
            // The clear panel's four buttons sit directly under ARGameClearPanel, beside the
            // backgrounds, not inside ResultPanel.
            Ui.Add(clear, "btn_Retry", typeof(Button));
            Ui.Add(clear, "btn_Exit", typeof(Button));
            Ui.Add(clear, "btn_face", typeof(Button));
            Ui.Add(clear, "btn_kakao", typeof(Button));
        }
    }
}
