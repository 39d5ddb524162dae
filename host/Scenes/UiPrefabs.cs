// Host example: the UI prefabs the game loads by name (UI/MessageBox, UI/ClosedLoading).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    static class UiPrefabs
    {
        public static void Register()
        {
            StandIn.RegisterPrefab("UI/MessageBox", () =>
            {
                GameObject box = Ui.Add(null, "MessageBox", typeof(FormMessageBox));
                Ui.Text(box, "TitleText", "");
                Ui.Text(box, "TextBox", "");
                Ui.Add(box, "btn_Yes", typeof(Button));
                Ui.Add(box, "btn_No", typeof(Button));
                return box;
            });
            StandIn.RegisterPrefab("UI/ClosedLoading", () => Ui.Add(null, "ClosedLoading", typeof(FormSceneLoad)));
        }
    }
}
