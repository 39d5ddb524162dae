/*
 * Fills one ranking row from JSON. Init finds the Rank, UserID and Score texts only once, and
 * Remove clears all three so the row can be reused.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRankItem : MonoBehaviour 
{
    /// <summary>
    /// 순위
    /// </summary>
    Text RankText;
    /// <summary>
    /// 유저 아이디
    /// </summary>
    Text UserIDText;
    /// <summary>
    /// 점수
    /// </summary>
    Text ScoreText;

    bool InitState;

    public void Init()
    {
        if (!InitState)
        {
            InitState = true;
            RankText = transform.Find ("Rank").GetComponent<Text> ();
            UserIDText = transform.Find ("UserID").GetComponent<Text> ();
            ScoreText = transform.Find ("Score").GetComponent<Text> ();
        }
    }

    public void Remove ()
    {
        Init ();
        RankText.text = string.Empty;
        UserIDText.text = string.Empty;
        ScoreText.text = string.Empty;
    }

    public void SetData(JSONObject m_json)
    {
        Init ();

        // A rnk of zero or less leaves the row untouched.
        if (m_json.GetField ("rnk").n > 0) 
        {
            // Ranks 1 to 3 fill the name and score but do not write RankText, so it keeps its
            // earlier content. Rank 7 shows "7".
            if (m_json.GetField ("rnk").n > 3)
            {
                RankText.text = ((int)m_json.GetField ("rnk").n).ToString ();
            }

            UserIDText.text = m_json.GetField("nm").str;
            ScoreText.text = ((int)m_json.GetField("tot").n).ToString ();
        }
    }
}
