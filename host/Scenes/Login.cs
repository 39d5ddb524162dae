// Host example: s_LogIn (UILogin with its scrolling background BG, FormLogin, FormGuestDown and FormDown).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the login scene: a UILogin root with the BG object, FormLogin with its two login
    /// buttons, and FormGuestDown and FormDown made through Ui.Off.
    /// </summary>
    static class Login
    {
        public static void Register()
        {
            StandIn.RegisterScene(nameof(SceneName.s_LogIn), () =>
            {
                Ui.Basics();
                GameObject root = Ui.Add(null, "UILogin", typeof(UILogin));
                // TextureOffsetMove sits on BG, the root's first child.
                Ui.Add(root, "BG", typeof(TextureOffsetMove));
                GameObject login = Ui.Add(root, "FormLogin", typeof(FormLogin));
                Ui.Add(login, "btn_LiveMateLogin", typeof(Button));
                Ui.Add(login, "btn_GoogleLogin", typeof(Button));
                GameObject guest = Ui.Off(Ui.Add(root, "FormGuestDown", typeof(FormGuestDown)));
                Ui.Add(guest, "btn_GuestLogin", typeof(Button));
                Ui.Add(guest, "btn_ZenreroLogin", typeof(Button));
                GameObject down = Ui.Off(Ui.Add(root, "FormDown", typeof(FormAppDown)));
                // Unlike the other buttons here, btn_Down is built through Ui.Button and handed
                // FormAppDown's On_Click method.
                Ui.Button(down, "btn_Down", down.GetComponent<FormAppDown>().On_Click);
            });
        }
    }
}
