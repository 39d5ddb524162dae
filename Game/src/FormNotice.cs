/*
 * Shows a notice web page over the game with a back control that closes it. Init runs its setup
 * once, finding the back button and creating a web view on a new GameObject. Open always runs Init
 * first, then sets up, loads and shows the web view. The back button and, on Android, the Escape
 * key both go through OnClick.
 */
using LitJson;
using UnityBase.Pattern;
using UnityBase.Resource;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.UI;

public class FormNotice : FormBase
{
    private Button btn_Back;
    private WebViewObject webView = null;

    public FormNotice()
    {

    }

    public override void Init()
    {
        if (InitState == false)
        {
            InitState = true;

            Transform TopPanelTm = transform.Find("TopPanel");

            btn_Back = TopPanelTm.Find("Back").GetComponent<Button>();
            // Tapping Back takes the same path as the Android back key in Update.
            btn_Back.onClick.AddListener(() => { OnClick(); });

            // The web view gets its own GameObject, not one under this form's transform, so hiding
            // or closing the form does not hide it by itself.
            GameObject webViewObject = new GameObject("WebViewObject");
            webView = webViewObject.AddComponent<WebViewObject>();
        }
    }

    public override void Open()
    {
        Init();

        // Messages from the page are ignored, and the view starts hidden until the page load is
        // requested.
        webView.Init(cb: (msg) =>
        {
            return;
        },
       visibility: false,
       ua: string.Empty);


        webView.LoadURL("https://notice.example:15200/notice/notice.html");
        webView.SetVisibility(true);
        // The top 150 is left uncovered so the TopPanel with the back button stays visible above
        // the page.
        webView.SetMargins(0, 150, 0, 0);


        base.Open();
    }

    public void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                OnClick();
        }
    }

    private void OnClick()
    {
        // The web view is hidden before Close because it does not live under this form's
        // transform.
        webView.SetVisibility(false);
        Close();
        return;
    }
}
