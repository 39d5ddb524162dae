/*
 * Expandable notice entry. Each click toggles the comment text, resizes the text area, moves the
 * bottom image under it, and sets the item height to the sum of the three parts. Init adds a click
 * listener every time it runs, and Start calls it once.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeExtendScrollItem : MonoBehaviour
{
    private RectTransform itemRect;
    private RectTransform TopImage;
    private RectTransform TextImage;
    private RectTransform bottomImage;

    private Text CommentText;

    private VerticalLayoutGroup Layout;

    bool extendState = false;

    public void Start()
    {
        Init ();
    }

    public void Init()
    {
        itemRect = GetComponent<RectTransform> ();
        TopImage = transform.Find ("TopImage").GetComponent<RectTransform> ();
        TextImage = transform.Find ("TextImage").GetComponent<RectTransform> ();
        CommentText = TextImage.Find ("Text").GetComponent<Text> ();
        bottomImage = transform.Find ("BottomImage").GetComponent<RectTransform> ();
        Layout = transform.parent.GetComponent<VerticalLayoutGroup> ();

        GetComponent<Button> ().onClick.AddListener (() =>
            {
                OnClick ();
            });
    }

    public void OnClick()
    {

        // The parent layout is switched off while sizes change. Turning it back on makes it lay
        // out the siblings with the new height.
        Layout.enabled = false;
        extendState = !extendState;
        CommentText.enabled = extendState;

        if (extendState)
        {
            // Expanding adds 1200 to the current height and collapsing sets it to 32, so 32
            // becomes 1232 and then 32 again.
            TextImage.sizeDelta = new Vector2 (TextImage.sizeDelta.x, TextImage.sizeDelta.y + 1200);
        }
        else
        {
            TextImage.sizeDelta = new Vector2 (TextImage.sizeDelta.x, 32);
        }

        // The bottom image goes at the text area's y minus its height, right below it.
        bottomImage.anchoredPosition = new Vector2 (0, TextImage.anchoredPosition.y - TextImage.sizeDelta.y);
        itemRect.sizeDelta = new Vector2 (itemRect.sizeDelta.x, TopImage.sizeDelta.y + TextImage.sizeDelta.y + bottomImage.sizeDelta.y);

        Layout.enabled = true;
    }
}
