/*
 * Shows one ranking row, finding its rank and score Text children by name on the first SetData.
 */
using UnityEngine;
using UnityEngine.UI;
public class RankingData : MonoBehaviour
{
    Text tx_Rank, tx_Score;
    bool InitState = false;
    void Init()
    {
        if (!InitState)
        {
            InitState = true;
            tx_Rank = transform.Find("tx_Rank").GetComponent<Text>();
            tx_Score = transform.Find("tx_Score").GetComponent<Text>();
        }
    }
    public void SetData(string m_Rank, string m_Score)
    {
        Init();
        // A negative rank shows blank and a negative score shows "0"; both strings must parse as
        // integers.
        tx_Rank.text = string.Format("{0}", int.Parse(m_Rank) >= 0 ? m_Rank : string.Empty);
        tx_Score.text = string.Format("{0}", int.Parse(m_Score) >= 0 ? m_Score : "0");
    }
}
