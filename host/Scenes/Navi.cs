// Host example: s_Navi, the map: UINavi with every form it finds, the map object (AbstractMap, off until the first
// fix, and NaviManager with its marker, building, 3D label and ground prefabs), the player (PlayerMarker, off until the
// first fix, with the pet, the AR camera and the camera rig) and the map attribution buttons.
using Mapbox.Unity.Map;
using Mapbox.Unity.Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    static class Navi
    {
        /// <summary>The interest toggles: the marker categories, labelled as MapBoxMarker names them.</summary>
        static readonly string[,] Interests =
        {
            { "Beauty", "뷰티/패션" }, { "Clothing", "편의/생활" }, { "Maintenance", "주유/정비" },
            { "Restaurant", "외식/카페" }, { "Shopping", "쇼핑/문화" }, { "Travel", "여행/레저" },
        };

        public static void Register()
        {
            foreach (string type in new[] { "ALIN", "STAR", "FEST" })
            {
                StandIn.RegisterPrefab("Navi/Marker_" + type, () => MarkerBox(type));
            }
            StandIn.RegisterPrefab("Navi/Label3D", Label3D);
            StandIn.RegisterScene(nameof(SceneName.s_Navi), () =>
            {
                Ui.Add(null, "EventSystem", typeof(EventSystem));
                GameObject root = Ui.Add(null, "UINavi", typeof(UINavi));
                NaviBase(Ui.Add(root, "FormNaviBase", typeof(FormNaviBase)));
                Ui.Text(Ui.Add(root, "Loading", typeof(FormLoading)), "Text", "");
                Panels.SettingsPanel(root);
                Panels.CouponPanel(root);
                Comment(Ui.Off(Ui.Add(root, "NaviCommentPanel", typeof(FormNaviCommentPanel))));
                SelectInterest(Ui.Off(Ui.Add(root, "FormSelectInterast", typeof(FormSelectInterast))));
                Notice(Ui.Off(Ui.Add(root, "FormNotice", typeof(FormNotice))));
                Stamp(Ui.Off(Ui.Add(root, "FormStamp", typeof(FormStamp))));
                GameObject games = Ui.Off(Ui.Add(root, "FormGameSelect", typeof(FormGameSelect)));
                foreach (string name in new[] { "btn_PuzzleGame", "btn_BlikGame", "btn_Puzzle_Rank", "btn_Bilk_Rank" })
                {
                    Ui.Add(games, name, typeof(Button));
                }
                Ui.Button(games, "btn_Close", games.GetComponent<FormGameSelect>().FormClose);
                Ranking(Ui.Off(Ui.Add(root, "FormRanking", typeof(FormRanking))));
                GameObject info = Ui.Off(Ui.Add(root, "FormARInfo", typeof(FormARInfo)));
                GameObject top = Ui.Add(info, "TopPanel");
                Ui.Text(top, "Text", "");
                Ui.Add(top, "Back", typeof(Button));
                GameObject guest = Ui.Off(Ui.Add(root, "FormNaviGuest", typeof(FormNaviGuestDown)));
                Ui.Add(guest, "btn_Next", typeof(Button));
                Ui.Add(guest, "btn_Title", typeof(Button));
                GameObject ev = Ui.Off(Ui.Add(root, "FormEvent", typeof(FormEvent)));
                Ui.Text(ev, "TitleText", "");
                Ui.Text(ev, "TextBox", "");
                Ui.Add(ev, "btn_View", typeof(Button));
                Ui.Add(ev, "btn_Close", typeof(Button));
                Attribution(Ui.Add(root, "Attribution"));
                Map();
                Player();
            });
        }

        /// <summary>The view and compass toggles, the menu with its six sub buttons and their backdrop, the interest
        /// button and the pet's speech bubble.</summary>
        static void NaviBase(GameObject form)
        {
            Panels.Toggle(form, "ViewToggle");
            GameObject menu = Ui.Add(form, "Menu", typeof(Button), typeof(ExtendButton));
            GameObject subs = Ui.Off(Ui.Add(menu, "SubButtons", typeof(GridLayoutGroup)));
            ((RectTransform)subs.transform).sizeDelta = new Vector2(180, 1200);
            GridLayoutGroup grid = subs.GetComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(180, 180);
            grid.spacing = new Vector2(0, 20);
            foreach (string name in new[] { "btn_Game", "btn_Coupon", "btn_petRoom", "btn_Setting", "btn_Notice", "btn_Stamp" })
            {
                Ui.Add(subs, name, typeof(Image), typeof(Button));
            }
            grid.SetLayout();
            Ui.Add(form, "btn_Select", typeof(Button));
            Panels.Toggle(form, "Compas");
            Ui.Text(Ui.Add(form, "PetTextBox", typeof(Image)), "Text", "");
            ExtendButton extend = menu.GetComponent<ExtendButton>();
            StandIn.SetField(extend, "buttonMovePanel", Ui.Off(Ui.Add(form, "MenuPanel", typeof(Image), typeof(EventTrigger))));
            StandIn.SetField(extend, "Interast", true);
            StandIn.SetField(extend, "RunTime", 0.3f);
        }

        /// <summary>The marker info panel: start (Space), cool-down (Space_No, closed by its noButton), star shop
        /// points and the event button.</summary>
        static void Comment(GameObject form)
        {
            Ui.Text(Ui.Add(form, "StarInfoSpace"), "PointText", "");
            GameObject space = Ui.Add(form, "Space");
            GameObject no = Ui.Add(form, "Space_No");
            foreach (string name in new[] { "TitleText", "RewardText", "DistanceText" })
            {
                Ui.Text(space, name, "");
            }
            Ui.Add(space, "yesButton", typeof(Button));
            Ui.Add(space, "noButton", typeof(Button));
            foreach (string name in new[] { "TitleText", "DistanceText", "TimeText" })
            {
                Ui.Text(no, name, "");
            }
            FormNaviCommentPanel panel = form.GetComponent<FormNaviCommentPanel>();
            Ui.Button(no, "noButton", () => panel.On_ButtonClick(false));
            Ui.Text(Ui.Add(form, "btnEvent", typeof(Button)), "Text", "");
        }

        /// <summary>One toggle per interest (icon and label fading with its state); the group keeps one to three on.</summary>
        static void SelectInterest(GameObject form)
        {
            Ui.Add(form, "btn_Select", typeof(Button));
            GameObject group = Ui.Add(form, "subFormInterest", typeof(ToggleGroup), typeof(MultiToogleGroup));
            StandIn.SetField(group.GetComponent<MultiToogleGroup>(), "MaxSelectCount", 3);
            for (int i = 0; i < Interests.GetLength(0); i++)
            {
                GameObject toggle = Panels.Toggle(group, Interests[i, 0]).gameObject;
                Ui.Add<Image>(toggle, "Icon");
                Ui.Text(toggle, "Label", Interests[i, 1]);
                ToggleIconTextColorChange colors = toggle.AddComponent<ToggleIconTextColorChange>();
                StandIn.SetField(colors, "Icon_Color", new ChangeColorSet { StartColor = new Color32(255, 200, 0, 255), EndColor = new Color32(160, 160, 160, 255) });
                StandIn.SetField(colors, "text_Color", new ChangeColorSet { StartColor = new Color32(60, 60, 60, 255), EndColor = new Color32(160, 160, 160, 255) });
                StandIn.SetField(colors, "IsLateChange", true);
            }
        }

        /// <summary>The notice form: back button, and the list row that opens and folds when tapped.</summary>
        static void Notice(GameObject form)
        {
            Ui.Add(Ui.Add(form, "TopPanel"), "Back", typeof(Button));
            GameObject item = Ui.Add(Ui.Add(form, "NoticeList", typeof(VerticalLayoutGroup)), "NoticeItem", typeof(Button), typeof(NoticeExtendScrollItem));
            ((RectTransform)item.transform).sizeDelta = new Vector2(1080, 222);
            GameObject head = Ui.Add(item, "TopImage", typeof(Image));
            ((RectTransform)head.transform).sizeDelta = new Vector2(1080, 150);
            Ui.Text(head, "Text", "공지사항");
            GameObject body = Ui.Add(item, "TextImage", typeof(Image));
            ((RectTransform)body.transform).sizeDelta = new Vector2(1080, 32);
            ((RectTransform)body.transform).anchoredPosition = new Vector2(0, -150);
            Ui.Text(body, "Text", "").enabled = false;
            ((RectTransform)Ui.Add(item, "BottomImage", typeof(Image)).transform).sizeDelta = new Vector2(1080, 40);
        }

        /// <summary>The stamp form: three mission rows, the reward, and the quest list with its pool, whose first row
        /// (three marker stamps, title, reward, clear button) is the template.</summary>
        static void Stamp(GameObject form)
        {
            Ui.Add(Ui.Add(form, "TopPanel"), "Back", typeof(Button));
            GameObject items = Ui.Add(form, "ItemRoot");
            for (int i = 1; i <= 3; i++)
            {
                StampRow(items, "MissionItem" + i);
            }
            Ui.Text(form, "ResultText", "");
            GameObject quests = Ui.Add(form, "QuestRoot", typeof(ScrollRect));
            quests.GetComponent<ScrollRect>().content = (RectTransform)Ui.Add(quests, "Content", typeof(VerticalLayoutGroup)).transform;
            GameObject quest = Ui.Add(Ui.Off(Ui.Add(quests, "ItemPool")), "QuestItem", typeof(QuestItem));
            GameObject marks = Ui.Add(quest, "SubRoot");
            for (int i = 1; i <= 3; i++)
            {
                StampRow(marks, "Stamp" + i);
            }
            Ui.Text(quest, "TitleText", "");
            Ui.Text(quest, "ResultText", "");
            Ui.Add(quest, "ResultImage", typeof(Image));
            Ui.Text(Ui.Add(quest, "btn_Clear", typeof(Button)), "Text", "");
        }

        static void StampRow(GameObject parent, string name)
        {
            GameObject row = Ui.Add(parent, name, typeof(StampListItem));
            Ui.Add(row, "Image", typeof(Image));
            Ui.Text(row, "Text", "");
            Ui.Text(row, "Percent", "");
        }

        /// <summary>The ranking board: game icon and title (puzzle, ball), 20 rows and the player's own row.</summary>
        static void Ranking(GameObject form)
        {
            Ui.Add(form, "Icon", typeof(Image));
            Ui.Add(form, "Img_Title", typeof(Image));
            Ui.Add(form, "btn_Close", typeof(Button));
            GameObject rows = Ui.Add(form, "ItemRoot", typeof(VerticalLayoutGroup));
            for (int i = 0; i < 20; i++)
            {
                RankRow(rows, "Item");
            }
            RankRow(form, "MyRank");
            FormRanking ranking = form.GetComponent<FormRanking>();
            StandIn.SetField(ranking, "IconList", new[] { Resources.Load<Sprite>("Navi/Icon_Puzzle"), Resources.Load<Sprite>("Navi/Icon_Blik") });
            StandIn.SetField(ranking, "TitleList", new[] { Resources.Load<Sprite>("Navi/Title_Puzzle"), Resources.Load<Sprite>("Navi/Title_Blik") });
        }

        static void RankRow(GameObject parent, string name)
        {
            GameObject row = Ui.Add(parent, name, typeof(GameRankItem));
            foreach (string text in new[] { "Rank", "UserID", "Score" })
            {
                Ui.Text(row, text, "");
            }
        }

        /// <summary>The map's attribution link and the two telemetry choices.</summary>
        static void Attribution(GameObject parent)
        {
            StandIn.SetField(Ui.Add(parent, "btn_About", typeof(OpenUrlOnButtonClick)).GetComponent<OpenUrlOnButtonClick>(), "_url", "https://map-provider.example/about/maps/");
            StandIn.SetField(Ui.Add(parent, "btn_TelemetryOn", typeof(TelemetryConfigurationButton)).GetComponent<TelemetryConfigurationButton>(), "_booleanValue", true);
            Ui.Add(parent, "btn_TelemetryOff", typeof(TelemetryConfigurationButton));
        }

        /// <summary>"Map": the map (off until the first fix) and NaviManager with the prefabs it builds markers from.</summary>
        static void Map()
        {
            GameObject map = Ui.Add(null, "Map", typeof(AbstractMap), typeof(NaviManager));
            map.GetComponent<AbstractMap>().enabled = false;
            NaviManager navi = map.GetComponent<NaviManager>();
            navi.Base3DText = Resources.Load<GameObject>("Navi/Label3D");
            navi.BaseMarkerList = new List<GameObject>();
            foreach (string type in new[] { "ALIN", "STAR", "FEST" })
            {
                navi.BaseMarkerList.Add(Resources.Load<GameObject>("Navi/Marker_" + type));
            }
            navi.BaseBuilding = new List<GameObject>();
            for (int i = 1; i <= 5; i++)
            {
                navi.BaseBuilding.Add(Resources.Load<GameObject>("Navi/Building" + i));
            }
            StandIn.SetField(navi, "BaseBackBlend", Resources.Load<GameObject>("Navi/BackBlend"));
        }

        /// <summary>"Player": PlayerMarker (off until the first fix), the pet, the AR camera (its camera, tagged
        /// ARCamera, keeps to its parent's heading) and the rig of the main camera with touch rotate and zoom.</summary>
        static void Player()
        {
            GameObject player = Ui.Add(null, "Player", typeof(PlayerMarker));
            player.GetComponent<PlayerMarker>().enabled = false;
            Pets.Controll(player);
            GameObject ar = Ui.Add(Ui.Off(Ui.Add(player, "ARCamera")), "Camera", typeof(Camera), typeof(ARCamRotate));
            ar.tag = "ARCamera";
            GameObject rig = Ui.Add(player, "CameraRoot", typeof(TouchRotate), typeof(TouchZoom), typeof(CompasManager));
            Ui.Add(rig, "Camera", typeof(Camera)).tag = "MainCamera";
        }

        /// <summary>A marker's box: the animated box (Idle, Rotate, Open) is its first child.</summary>
        static GameObject MarkerBox(string type)
        {
            GameObject root = Ui.Add(null, "Marker_" + type);
            Ui.Add<Animator>(root, "Box").loopingStates.Add("Rotate");
            return root;
        }

        /// <summary>A STAR shop's floating label: the category picture and the name, points, category and distance.</summary>
        static GameObject Label3D()
        {
            GameObject root = Ui.Add(null, "Label3D", typeof(MarkerText), typeof(BoxCollider));
            Ui.Add(root, "Title_kb", typeof(MeshRenderer));
            foreach (string name in new[] { "TitleText", "PointText", "CategoryText", "DistanceText" })
            {
                Ui.Add(root, name, typeof(TextMesh));
            }
            return root;
        }
    }
}
