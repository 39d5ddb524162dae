// Host example: s_Select, the first pet scene (UISelect with FormSelectPet and its 3D pet scroll).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    static class Select
    {
        public static void Register()
        {
            // The builder is registered under the enum member's name, so the key stays in step if
            // SceneName.s_Select is renamed; its body only creates objects and wires fields.
            StandIn.RegisterScene(nameof(SceneName.s_Select), () =>
            {
                Ui.Basics();
                GameObject root = Ui.Add(null, "UISelect", typeof(UISelect));
                GameObject form = Ui.Add(root, "FormSelectPet", typeof(FormSelectPet));
                Ui.Add(form, "btn_Select", typeof(Button));
                GameObject scroll = Ui.Add(form, "Pet3DScroll", typeof(SelectPet3DScroll));
                GameObject indicator = Ui.Add(form, "PageIndicator", typeof(PageIndicator));
                // Fields are set by their name as a string, so each name here must match the
                // component's field exactly; BasePage gets a Toggle object created as a child of
                // the indicator.
                StandIn.SetField(indicator.GetComponent<PageIndicator>(), "BasePage", Ui.Add(indicator, "Page", typeof(Toggle)));
                // The label, comment and key the scroll copies onto each pet stand beside the row.
                GameObject comment = Ui.Add(scroll, "Comment");
                Ui.Add(comment, "Name", typeof(TextMesh));
                Ui.Add(comment, "Comment", typeof(TextMesh));
                SelectPet3DScroll pets = scroll.GetComponent<SelectPet3DScroll>();
                // ObjectRoot is given a Transform, while NameText, ClosedBlock and Key get the
                // GameObject that Ui.Add returns, not a component on it.
                StandIn.SetField(pets, "ObjectRoot", Ui.Add(scroll, "ObjectRoot").transform);
                StandIn.SetField(pets, "IndicatorControll", indicator);
                StandIn.SetField(pets, "NameText", Ui.Add(scroll, "NameText", typeof(TextMesh)));
                StandIn.SetField(pets, "Comment", comment);
                StandIn.SetField(pets, "ClosedBlock", Ui.Add(scroll, "ClosedBlock"));
                StandIn.SetField(pets, "Key", Ui.Add(scroll, "Key"));
                // The form gets the scroll's GameObject, not its SelectPet3DScroll component.
                StandIn.SetField(form.GetComponent<FormSelectPet>(), "subFormPet3D", scroll);
            });
        }
    }
}
