/*
 * Shows a clause page in a native web view under a title bar. Open sets the title from the type
 * number, loads the address and shows the view, and Close hides the view before it closes the
 * form.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;

public class FormClauseWeb : FormBase {

    Text titleText;
    Button btn_Close;
    WebViewObject webView;

    public override void Init()
    {
        if (!InitState)
        {
            InitState = true;
            titleText = transform.Find("TitleText").GetComponent<Text>();
            btn_Close = transform.Find("btn_Back").GetComponent<Button>();
            btn_Close.onClick.AddListener(() => Close());
            // The web view sits on a new root GameObject rather than under this form, so hiding
            // the form alone would leave it visible.
            webView = new GameObject("WebViewObject").AddComponent<WebViewObject>();
            webView.SetMargins(0, 150, 0, 0);
		}
    }

    public void Open(string m_url, int m_btype)
    {
        Init();
        
        // Types 1, 2 and 3 give the privacy-collection, location-terms and event-push consent
        // titles; any other value keeps the previous title.
        switch(m_btype)
        {
            case 1 :
                titleText.text = "개인정보 수집 이용동의";
                break;
            case 2:
                titleText.text = "위치기반 서비스 이용약관 확인 및 동의";
                break;
            case 3:
                titleText.text = "이벤트 소식 등 푸쉬 알림 수신동의";
                break;

        }
        
        webView.Init(msg => { return;});
        webView.LoadURL(m_url);
        webView.SetVisibility(true);
        webView.SetMargins(0, 150, 0, 0);
        Open();
    }

    public override void Close()
    {
        webView.SetVisibility(false);
        base.Close();
    }
}
