// Host example: the settings and gift log panels that the map (s_Navi) and the pet room (s_Lobby) both carry.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Panels
    {
        /// <summary>SettingsPanel (FormSettings, closed): a backdrop whose tap slides MovingPanel out, with the login and
        /// version texts and the BGM, effect, low power and push toggles.</summary>
        public static GameObject SettingsPanel(GameObject parent)
        {
            GameObject panel = Ui.Off(Ui.Add(parent, "SettingsPanel", typeof(FormSettings), typeof(Image), typeof(EventTrigger)));
            GameObject moving = Ui.Add(panel, "MovingPanel", typeof(UIPanelMoveAnimation), typeof(Image));
            Ui.Text(moving, "LoginInfo", "");
            Ui.Text(moving, "VersionText", "");
            foreach (string name in new[] { "Tg_BGM", "Tg_Effect", "Tg_LowPower", "Tg_Push" })
            {
                Toggle(moving, name);
            }
            return panel;
        }

        /// <summary>CouponPanel (FormCoupon, closed): back and partner app buttons, the list (Scroll/Contents holding
        /// View), the pool of spare rows and the row template (icon, sentence, time).</summary>
        public static GameObject CouponPanel(GameObject parent)
        {
            GameObject panel = Ui.Off(Ui.Add(parent, "CouponPanel", typeof(FormCoupon)));
            Ui.Add(Ui.Add(panel, "TopPanel"), "Back", typeof(Button));
            Ui.Add(panel, "btn_liivmate", typeof(Button));
            GameObject contents = Ui.Add(Ui.Add(panel, "Scroll"), "Contents");
            GameObject view = Ui.Add(contents, "View", typeof(VerticalLayoutGroup));
            GameObject item = Ui.Off(Ui.Add(panel, "Item", typeof(CouponItem)));
            ((RectTransform)item.transform).sizeDelta = new Vector2(1080, 220);
            Ui.Add<Image>(item, "Icon");
            Ui.Text(item, "Text", "");
            Ui.Text(item, "TimeText", "");
            FormCoupon form = panel.GetComponent<FormCoupon>();
            form.Item = item;
            form.View = (RectTransform)view.transform;
            StandIn.SetField(form, "ItemPool", Ui.Off(Ui.Add(panel, "ItemPool")).transform);
            StandIn.SetField(form, "Contents", contents.transform);
            return panel;
        }

        /// <summary>A toggle whose own Image is its target graphic.</summary>
        public static Toggle Toggle(GameObject parent, string name)
        {
            GameObject go = Ui.Add(parent, name, typeof(Image), typeof(Toggle));
            Toggle toggle = go.GetComponent<Toggle>();
            toggle.image = go.GetComponent<Image>();
            return toggle;
        }
    }
}
