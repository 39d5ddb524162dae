/*
 * Dialog for a marker: Open(MarkerData) keeps the marker, Next reports it to NaviManager, and
 * Title loads the login scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;
using UnityEngine.SceneManagement;


public class FormNaviGuestDown : FormBase {

    Button btn_Next , btn_Title;
    MarkerData data;
    public override void Init()
    {
        if (!InitState)
        {
            InitState = true;
            btn_Next = transform.Find("btn_Next").GetComponent<Button>();
            btn_Title = transform.Find("btn_Title").GetComponent<Button>();
            btn_Next.onClick.AddListener(() => On_Click_Btn_Next());
            btn_Title.onClick.AddListener(() => On_Click_Btn_Title());
        }
    }

    public void Open(MarkerData m_data)
    {
        // data is set only here, so Next depends on this overload of Open having run first.
        data = m_data;
        base.Open();
    }
    void On_Click_Btn_Next()
    {
        // Passes true and the marker's Type, ano, No and Title unchanged.
        NaviManager._Instance.CommentResult(true, data.Type, data.ano, data.No , data.Title);
    }

    void On_Click_Btn_Title()
    {
        UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_LogIn);
    }
}
