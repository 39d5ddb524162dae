/*
 * Mission stamp row with two fill paths. The UserMission overload formats the title with
 * LimitValue and shows progress as a percent. The JSON overload shows "nm", clears the percent and
 * sets the clear mark from "done". Init, guarded by InitState, runs from Start and from each
 * SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.Pattern;

public class StampListItem : MonoBehaviour
{
    bool InitState = false;

    /// <summary>
    /// 클리어 여부 이미지
    /// </summary>
    Image ClearImage;
    /// <summary>
    /// 미션 제목
    /// </summary>
    Text MissionTitle;
    /// <summary>
    /// 달성률 퍼센트
    /// </summary>
    Text PercentTitle;

    void Start()
    {
        Init ();
    }

    public void Init()
    {
        if (!InitState)
        {
            InitState = true;

            ClearImage = transform.Find ("Image").GetComponent<Image> ();
            MissionTitle = transform.Find ("Text").GetComponent<Text> ();
            PercentTitle = transform.Find ("Percent").GetComponent<Text> ();
        }
    }

    public void SetData(UserMissionData.UserMission m_data)
    {
        Init ();

        // 미션타이틀 텍스트 데이터
        MissionTextData TextData = GlobalData._Instance.LD_MissionTextData.GetMissionTextData (m_data.missionID);

        // The mission text's Title acts as a format string with LimitValue as its argument.
        MissionTitle.text = string.Format (TextData.Title, m_data.LimitValue);

        // The percent is truncated and then clamped. For example, 2 of 3 gives 66, and 6 of 4
        // gives 150, clamped to 100.
        int per = Mathf.Clamp((int)(((float)m_data.Value / (float)m_data.LimitValue) * 100), 0, 100);

        PercentTitle.text = string.Format ("{0}%", per);

        // The clear mark shows once Value reaches LimitValue.
        if (m_data.LimitValue <= m_data.Value)
            ClearImage.gameObject.SetActive (true);
        else
            ClearImage.gameObject.SetActive (false);  
    }

    public void SetData(JSONObject m_json)
    {
        Init ();

        MissionTitle.text = m_json.GetField ("nm").str;
        PercentTitle.text = string.Empty;

        ClearImage.gameObject.SetActive (m_json.GetField ("done").b);
    }

}
