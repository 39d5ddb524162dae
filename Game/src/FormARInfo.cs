/*
 * Shows a web page under a titled top bar. Init runs once: it finds the title and back button and
 * creates the web view object. Open(url, title) loads and shows the page, then opens the form. The
 * back button, or Escape on Android, hides the web view and closes the form.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.Pattern;
using UnityBase.UI;

public class FormARInfo : FormBase
{
    private Text tx_title;
    private Button btn_Back;

    private WebViewObject webView;

    public override void Init()
    {
        if (!InitState)
        {
            InitState = true;

            Transform Panel = transform.Find("TopPanel");
            tx_title = Panel.Find("Text").GetComponent<Text>();
            btn_Back = Panel.Find("Back").GetComponent<Button>();
            btn_Back.onClick.AddListener(() => { OnClick(); });

            // The web view lives on its own new GameObject, not under the form, so it has to be
            // hidden separately on close.
            webView = new GameObject("WebViewObject").AddComponent<WebViewObject>();
        }
    }

    public void Open(string m_url, string Title)
    {
        Init();

        tx_title.text = Title;

        // The web view is initialised again with an empty message callback on every Open, before
        // the new URL loads.
        webView.Init(msg => { }, false);
        webView.LoadURL(m_url);
        webView.SetVisibility(true);

        //상단 여백 150
        webView.SetMargins(0, 150, 0, 0);

        Open();
    }

    public void Update()
    {
        // On Android the hardware back button arrives as Escape and acts like the back button.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            OnClick();
        }
    }

    private void OnClick()
    {
        webView.SetVisibility(false);
        Close();
    }
}
