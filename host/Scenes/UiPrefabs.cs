// Host example: the UI prefabs the game loads by name (UI/MessageBox, UI/ClosedLoading, UI/ModalMissionClear).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    static class UiPrefabs
    {
        public static void Register()
        {
            // Each prefab is registered as a factory under its load path; every call of the lambda
            // creates a new object tree with a null parent, so the returned object is a root.
            StandIn.RegisterPrefab("UI/MessageBox", () =>
            {
                GameObject box = Ui.Add(null, "MessageBox", typeof(FormMessageBox));
                Ui.Text(box, "TitleText", "");
                Ui.Text(box, "TextBox", "");
                Ui.Add(box, "btn_Yes", typeof(Button));
                Ui.Add(box, "btn_No", typeof(Button));
                return box;
            });
            StandIn.RegisterPrefab("UI/ClosedLoading", () =>
            {
                GameObject loading = Ui.Add(null, "ClosedLoading", typeof(FormSceneLoad));
                UISpriteAnimation spinner = Ui.Add<UISpriteAnimation>(loading, "SpriteAnim");
                spinner.AwakeStart = true;
                spinner.isLoop = true;
                // The spinner gets eight frames in order, loading1 to loading8, since i runs from
                // 1 to 8 inclusive.
                for (int i = 1; i <= 8; i++)
                {
                    // Each Sprite here carries only a name.
                    spinner.SpriteList.Add(new Sprite { name = "loading" + i });
                }
                return loading;
            });
            StandIn.RegisterPrefab("UI/ModalMissionClear", () =>
            {
                GameObject modal = Ui.Add(null, "ModalMissionClear", typeof(ModalMissionClear));
                Ui.Text(modal, "TitleText", "");
                GameObject items = Ui.Add(modal, "ItemRoot");
                // Three rows, MissionItem1 to MissionItem3, each a StampListItem with an Image and
                // two Text children, Text and Percent, all under ItemRoot.
                for (int i = 1; i <= 3; i++)
                {
                    GameObject item = Ui.Add(items, "MissionItem" + i, typeof(StampListItem));
                    Ui.Add(item, "Image", typeof(Image));
                    Ui.Text(item, "Text", "");
                    Ui.Text(item, "Percent", "");
                }
                Ui.Text(modal, "RewardText", "");
                Ui.Text(modal, "TipText", "");
                // The OK button's label is a Text child named Text under btn_OK, because Ui.Text
                // is given the button's object as its parent.
                Ui.Text(Ui.Add(modal, "btn_OK", typeof(Button)), "Text", "");
                return modal;
            });
        }
    }
}
