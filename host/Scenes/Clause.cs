// Host example: s_Clause, the terms scene (UIClause with FormClause and FormClauseWeb).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    static class Clause
    {
        public static void Register()
        {
            // The terms scene builds on load: FormClause with three Item rows, each holding a
            // Toggle and a Button, plus btn_OK, with FormClauseWeb inactive until opened.
            StandIn.RegisterScene(nameof(SceneName.s_Clause), () =>
            {
                Ui.Basics();
                GameObject root = Ui.Add(null, "UIClause", typeof(UIClause));
                GameObject form = Ui.Add(root, "FormClause", typeof(FormClause));
                Ui.Add(Ui.Add(form, "TopPanel"), "btn_Back", typeof(Button));
                for (int i = 1; i <= 3; i++)
                {
                    GameObject item = Ui.Add(form, "Item" + i);
                    Ui.Add(item, "Toggle", typeof(Toggle));
                    Ui.Add(item, "Button", typeof(Button));
                }
                // btn_OK starts non-interactable, so a host tap on it does nothing until the form
                // enables it.
                Ui.Add<Button>(form, "btn_OK").interactable = false;
                GameObject web = Ui.Off(Ui.Add(root, "FormClauseWeb", typeof(FormClauseWeb)));
                Ui.Text(web, "TitleText", "");
                Ui.Add(web, "btn_Back", typeof(Button));
            });
        }
    }
}
