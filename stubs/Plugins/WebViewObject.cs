// Stand-in for the embedded browser plug-in (WebViewObject): it keeps the page, visibility and margins it is given and
// prints `webview: URL` to StandIn.Out each time a page comes on screen. Pages send no messages here.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string m_msg);

    public string Url;
    public bool Visibility;
    public string UserAgent;
    public int MarginLeft, MarginTop, MarginRight, MarginBottom;
    Callback onMessage;

    /// <summary>Starts a fresh browser: no page, the given visibility.</summary>
    public void Init(Callback cb = null, bool visibility = false, string ua = "")
    {
        onMessage = cb;
        Visibility = visibility;
        UserAgent = ua;
        Url = null;
    }

    public void LoadURL(string m_url)
    {
        Url = m_url;
        if (Visibility)
        {
            Show();
        }
    }

    public void SetVisibility(bool m_visibility)
    {
        bool shown = Visibility;
        Visibility = m_visibility;
        if (m_visibility && !shown)
        {
            Show();
        }
    }

    public void SetMargins(int m_left, int m_top, int m_right, int m_bottom)
    {
        MarginLeft = m_left;
        MarginTop = m_top;
        MarginRight = m_right;
        MarginBottom = m_bottom;
    }

    void Show()
    {
        if (!string.IsNullOrEmpty(Url))
        {
            StandIn.Out.WriteLine("webview: " + Url);
        }
    }
}
