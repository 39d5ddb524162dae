/*
 * Fills one log row for a reward entry. SetData reads a JSON record, chooses an icon and a message
 * template by the numeric "type" field and then by the "dst" field, and copies the record's "time"
 * string into TimeText. Init looks up the three child widgets only once, and SetData calls it
 * first, so a row can be filled as soon as it exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.Resource;
using UnityBase.Pattern;

public class CouponItem : MonoBehaviour 
{
    /// <summary>
    /// 획득 이미지
    /// </summary>
    Image Icon;
    /// <summary>
    /// 획득 내용
    /// </summary>
    Text LogStringText;
    /// <summary>
    /// 획득 시간
    /// </summary>
    Text TimeText;

    /// <summary>
    /// Set on the first Init call so that the child lookups run only once per instance.
    /// </summary>
    bool InitState = false;

    private void Init()
    {
        if (!InitState)
        {
            InitState = true;

            Icon = transform.Find ("Icon").GetComponent<Image> ();
            LogStringText = transform.Find ("Text").GetComponent<Text> ();
            TimeText = transform.Find ("TimeText").GetComponent<Text> ();
        }
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="m_json">Data.</param>
    public void SetData(JSONObject m_json)
    {
        Init ();

        // The number is truncated to int. A value of 0 selects the wording with "markerName" and 1
        // selects the wording with "title". Any other value leaves LogStringText holding its
        // previous text.
        int distype = (int)m_json.GetField ("dst").n;

        // A "type" of 0 uses the LiveCoin sprite, 1 uses Coupon and 2 uses Point. Any other value
        // changes nothing, so the icon, message and time keep what an earlier call set.
        switch ((int)m_json.GetField ("type").n)
        {
        case 0:
            Icon.sprite = Singleton<ResourceManager>._Instance.Load<Sprite> ("Game", "LiveCoin");
            switch (distype)
            {
            case 0:
                // The "amount" float is formatted as is, so 100 prints "100" and 2.5 prints "2.5".
                LogStringText.text = string.Format ("{0}에서 캣코인 {1}을 획득 하였습니다", m_json.GetField ("markerName").str, m_json.GetField ("amount").n);
                break;
            case 1:
                LogStringText.text = string.Format ("{0}로 캣코인 {1}을 획득 하였습니다", m_json.GetField ("title").str, m_json.GetField ("amount").n);
                break;
            }

            // The time string is shown without parsing.
            TimeText.text = m_json.GetField ("time").str;
            break;
        case 1:
            Icon.sprite = Singleton<ResourceManager>._Instance.Load<Sprite> ("Game", "Coupon");
            switch (distype)
            {
            case 0:
                // The coupon branch names the item with the "name" string instead of an amount.
                LogStringText.text = string.Format ("{0}에서 {1}을 획득 하였습니다", m_json.GetField ("markerName").str, m_json.GetField ("name").str);
                break;
            case 1:
                LogStringText.text = string.Format ("{0}로 {1}을 획득 하였습니다", m_json.GetField ("title").str, m_json.GetField ("name").str);
                break;
            }

            TimeText.text = m_json.GetField ("time").str;
            break;
        case 2:
            Icon.sprite = Singleton<ResourceManager>._Instance.Load<Sprite>("Game", "Point");
            switch (distype)
            {
            case 0:
                LogStringText.text = string.Format ("{0}에서 포인트리 {1}P 를 획득 하였습니다", m_json.GetField ("markerName").str, m_json.GetField ("amount").n);
                    break;
            case 1:
                LogStringText.text = string.Format ("{0}로 포인트리 {1}P 를 획득 하였습니다", m_json.GetField ("title").str, m_json.GetField ("amount").n);
                break;
            }

            TimeText.text = m_json.GetField ("time").str;
            break;
        }
    }
}
