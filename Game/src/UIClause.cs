/*
 * Handles the terms screen. The Next button sends the push consent choice to the server, marks the
 * join type and moves on. The clause button opens the web view form with the given URL and type.
 */
using UnityBase.Pattern;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIClause : UIManager
{
    private FormClause ClauseForm;
    private FormClauseWeb ClauseWebForm;

    private void Start()
    {
        ClauseForm = transform.Find("FormClause").GetComponent<FormClause>();
        ClauseWebForm  = transform.Find("FormClauseWeb").GetComponent<FormClauseWeb>();

        ClauseForm.On_Click_btn_Next += ClauseForm_On_Click_btn_Next;
        ClauseForm.On_Click_btn_Clause += ClauseForm_On_Click_btn_Clause;
    }

    private void ClauseForm_On_Click_btn_Next(bool m_state)
    {
        SingletonObject<TNNetworkUtil>._Instance.SetPush(m_state, () =>
        {
            // Both branches below run only after the server has answered the push setting call.
            Singleton<GlobalData>._Instance._JoinType = "1";

            //정보 가져오기
            if (!Singleton<GlobalData>._Instance.NewUser)
            {
                // Only existing users reach this: their data is reloaded before the navigation
                // scene, while new users go to the select scene without it.
                SingletonObject<TNNetworkUtil>._Instance.GetUserData(true, () =>
                {
                    TNSceneManager._Instance.LoadScene(SceneName.s_Navi);
                });
            }
            else
            {
                TNSceneManager._Instance.LoadScene(SceneName.s_Select);
            }
        });
    }

    private void ClauseForm_On_Click_btn_Clause(string m_url, int m_Type)
    {
        ClauseWebForm.Open(m_url, m_Type);
    }
}
