/*
 * Wires the end screen's four buttons once, guarded by InitState. Retry and exit are forwarded to
 * public events for another class to handle, while the two share buttons call platform singletons
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;
using UnityEngine.SceneManagement;

public class FormBlikClear : FormBase
{
    
    Button btn_Retry;
    Button btn_Exit;
    Button btn_kakao;
    Button btn_face;

    public event System.Action On_Click_btn_Retry;
    public event System.Action On_Click_Btn_Exit;

    public override void Init()
    {
        if (!InitState)
        {
            InitState = true;

            btn_face = transform.Find("btn_face").GetComponent<Button>();
            btn_kakao = transform.Find("btn_kakao").GetComponent<Button>();
            btn_Retry = transform.Find("btn_Retry").GetComponent<Button>();
            btn_Exit = transform.Find("btn_Exit").GetComponent<Button>();

            // The lambdas read the events when clicked, not when added, so handlers subscribed
            // after Init still run.
            btn_Retry.onClick.AddListener(() => On_Click_btn_Retry());
            btn_Exit.onClick.AddListener(() => On_Click_Btn_Exit());

            btn_kakao.onClick.AddListener(delegate {
                // Only iPhone and Android players are handled; on any other platform, including
                // the editor, the click does nothing.
                switch(Application.platform){
                    case RuntimePlatform.IPhonePlayer : IOSManager._Instance.iosKakaoSend();
                     break;
                     case RuntimePlatform.Android : AndroidManager._Instance.KakaoSend();
                     break;
                }
                
            }); 
            
            btn_face.onClick.AddListener(delegate { Face._Instance.Share(); }); 
        }
    }

}
