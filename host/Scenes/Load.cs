// Host example: s_Load, the boot scene (UILoad).
using UnityEngine;

namespace Host
{
    static class Load
    {
        public static void Register()
        {
            StandIn.RegisterScene("s_Load", () =>
            {
                Ui.Basics();
                Ui.Add(null, "UILoad", typeof(UILoad));
            });
        }
    }
}
