/*
 * On click, opens the app store through the Android manager on Android or the iOS manager
 * otherwise, then closes the form.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.Pattern;
using UnityBase.UI;

public class FormAppDown : FormBase
{
    public override void Init()
    {
    }

    public void On_Click()
    {
        if ((Application.platform == RuntimePlatform.Android))
            SingletonObject<AndroidManager>._Instance.RunAppStore();
        else
            SingletonObject<IOSManager>._Instance.RunAppStore();

        Close();
    }
}
