/*
 * Shows three mission stamps, a reward total and a quest list fed by the server. Init wires the
 * back button once, but it refreshes the three mission items and the reward text on every call.
 * Those come from the first three entries of missionList, so the list needs at least three. Open
 * calls Init, requests the quest list and opens the form right away, so the list fills in when the
 * callback arrives.
 */
using UnityBase.Pattern;
using UnityBase.Resource;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.UI;

public class FormStamp : FormBase
{

    private Button btn_Back;
    StampListItem MissionItem1;
    StampListItem MissionItem2;
    StampListItem MissionItem3;

    private Text ResultText;

    private ScrollRect QuestRoot;
    private Transform QuestItemPool;

    public override void Init()
    {
        if (InitState == false)
        {
            InitState = true;
        
            var Top = transform.Find("TopPanel");
            btn_Back = Top.transform.Find("Back").GetComponent<Button>();
            var ItemRoot = transform.Find("ItemRoot");
            MissionItem1 =  ItemRoot.transform.Find("MissionItem1").GetComponent<StampListItem>();
            MissionItem2 =  ItemRoot.transform.Find("MissionItem2").GetComponent<StampListItem>();
            MissionItem3 =  ItemRoot.transform.Find("MissionItem3").GetComponent<StampListItem>();

            ResultText = transform.Find("ResultText").GetComponent<Text>();

            QuestRoot = transform.Find("QuestRoot").GetComponent<ScrollRect>();
            QuestItemPool = QuestRoot.transform.Find("ItemPool");
            this.btn_Back.onClick.AddListener(() => {

                Close();

            });

        }
        MissionItem1.SetData(Singleton<GlobalData>._Instance.userMissionData.missionList[0]);
        MissionItem2.SetData(Singleton<GlobalData>._Instance.userMissionData.missionList[1]);
        MissionItem3.SetData(Singleton<GlobalData>._Instance.userMissionData.missionList[2]);
        ResultText.text = string.Format("{0}캣코인",Singleton<GlobalData>._Instance.userMissionData.Reward);
    }

    public override void Open()
    {
        Init();
        SingletonObject<TNNetworkUtil>._Instance.GetQuestList((JSONObject j)=> { 
            
            ResetQuestScroll();
            for(int i=0;i<j.list.Count;i++)
            {
                GameObject Item = AddQuestItem();
                Item.transform.SetParent(QuestRoot.content);
                Item.GetComponent<QuestItem>().SetData(j.list[i]);
            }

            
        });

        base.Open();
    }

    private void ResetQuestScroll()
    {
        int count = QuestRoot.content.childCount;
        // Taking index 0 each time works because SetParent removes that child from the content;
        // rows go back to the pool without being deactivated.
        for(int i=0;i<count;i++)
        {
            QuestRoot.content.GetChild(0).SetParent(QuestItemPool);
        }
    }

    private GameObject AddQuestItem()
    {
        GameObject Item = null;
        // The pool's first child serves as a template: an item is reused only while more than one
        // remains in the pool. With one left, a clone of it is made instead, so the template never
        // leaves the pool.
        if (QuestItemPool.childCount > 1)
        {
            Item = QuestItemPool.GetChild(0).gameObject;
        }
        else
        {
            Item = GameObject.Instantiate(QuestItemPool.GetChild(0).gameObject);
        }

        return Item;
    }

    public void RemoveQuestItem(GameObject m_questItem)
    {
        m_questItem.transform.SetParent(QuestItemPool);
    }
}
