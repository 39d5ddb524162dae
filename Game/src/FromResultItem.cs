/*
 * Shows one reward result screen. SetStyle picks the icon and text by the numeric "typ" field of a
 * JSON record, and the OK button loads the s_Navi scene. Init, guarded by InitState, finds the
 * children and adds the button listener only once. SetStyle calls Init first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityBase.UI;
using UnityBase.Pattern;
using UnityBase.Resource;

public class FromResultItem : FormBase
{
    /// <summary>
    /// 확인 버튼
    /// </summary>
    Button btn_OK;
    /// <summary>
    /// 보상 이미지
    /// </summary>
    Image Icon;
    /// <summary>
    /// 획득 보상 이름
    /// </summary>
    Text TitleText;
    /// <summary>
    /// 포인트리 유효시간
    /// </summary>
    Text DateText;
    /// <summary>
    /// 이벤트 월 제한 텍스트
    /// </summary>
    Text PointLimitText;


    public override void Init ()
    {
        if (!InitState)
        {
            InitState = true;
            Icon = transform.Find ("Icon").GetComponent<Image> ();
            TitleText = transform.Find ("TitleText").GetComponent<Text> ();
            DateText = transform.Find ("DateText").GetComponent<Text> ();
            PointLimitText = transform.Find ("PointLimText").GetComponent<Text> ();

            btn_OK = transform.Find ("btn_OK").GetComponent<Button> ();

            btn_OK.onClick.AddListener (() =>
            {
                Singleton<TNSceneManager>._Instance.LoadScene (SceneName.s_Navi);
            });
        }

    }

    public void SetStyle(JSONObject m_json)
    {
        Init ();

        // A typ of 0 is a coin with "amt", 1 is a coupon named by cp.prdctName, and 2 is points
        // read from "pt". Any other value leaves the icon and texts unchanged.
        switch ((int)m_json.GetField ("typ").n)
        {
        case 0:
            Icon.sprite = Singleton<ResourceManager>._Instance.Load<Sprite>("Game", "ResultCoin");
            TitleText.text = string.Format ("캣코인 x {0}", (int)m_json.GetField ("amt").n);
            DateText.gameObject.SetActive (false);
            PointLimitText.gameObject.SetActive (false);
            break;
        case 1:
            Icon.sprite = Singleton<ResourceManager>._Instance.Load<Sprite>("Game", "ResultCoupon");
            TitleText.text = m_json.GetField ("cp").GetField("prdctName").str;
            DateText.gameObject.SetActive (false);
            PointLimitText.gameObject.SetActive (false);
            break;
        case 2:
            JSONObject pointData = m_json.GetField ("pt");
            Icon.sprite = Singleton<ResourceManager>._Instance.Load<Sprite>("Game", "ResultPoint");
            // pntrAmt is truncated, so 150.7 shows as 150.
            TitleText.text = string.Format ("포인트리 {0}P", (int)pointData.GetField("pntrAmt").n);

            // limChg and totChg are formatted as raw floats and are not truncated like pntrAmt.
            string strLimit = string.Format ("이벤트 월 한도 {0}포인트리 중에 {1}포인트리를 획득하셨습니다.", pointData.GetField ("limChg").n, pointData.GetField ("totChg").n);

            // DateText is hidden in every branch. Only the points branch shows the monthly limit
            // text.
            DateText.gameObject.SetActive (false);

            PointLimitText.text = strLimit;
            PointLimitText.gameObject.SetActive (true);
            break;
        }   
    }
}
