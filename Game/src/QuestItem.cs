/*
 * Shows one quest row from a JSON object: title, reward text, a coupon or point icon, and one
 * stamp per child of SubRoot. The clear button is enabled only when every marker is done. Clearing
 * sends the stored quest ID to the network service and shows a message box naming the coupon or
 * points gained. Confirming the box hides it and asks the navigation UI to remove this row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityBase.Pattern;
using UnityBase.Resource;
using UnityBase.UI;


public class QuestItem : MonoBehaviour {

	List<StampListItem> ItemList = new List<StampListItem>();

    string QuestID = string.Empty;
       
	bool InitState = false;
    Button btn_Clear;
    Text tx_Title, tx_Reward;
    Image img_reward;
    
    void Init()
    {
        if (!InitState)
        {
            InitState = true;

            Transform subRoot = this.transform.Find("SubRoot");

            for(int i = 0; i< subRoot.childCount; i++)
            {
                ItemList.Add(subRoot.GetChild(i).GetComponent<StampListItem>());
            }

            tx_Title = this.transform.Find("TitleText").GetComponent<Text>();
            tx_Reward = this.transform.Find("ResultText").GetComponent<Text>();

            img_reward = this.transform.Find("ResultImage").GetComponent<Image>();

            btn_Clear = this.transform.Find("btn_Clear").GetComponent<Button>();
            btn_Clear.onClick.AddListener(() => { QuestClear(); });
            
        }




    }

    
	public void SetData(JSONObject m_json)
    {
        Init();
        
        QuestID = m_json.GetField("evtNo").str;

        tx_Title.text = m_json.GetField("evtMessage").str;
        tx_Reward.text = m_json.GetField("questCmpltRwrdNm").str;
        // C 쿠폰 , 나머지 포인트
        string type = (m_json.GetField("questCmpltRwrdTyp").str == "C") ?"Coupon":"Point";
        
        img_reward.sprite = ResourceManager._Instance.Load<Sprite>("Game",type);


        // allDone stays true only if every marker's done flag is true. It sets the clear button's
        // interactable state and its label alpha, 255 versus 128.
        bool allDone = true;

        for (int i = 0; i < ItemList.Count; i++)
        {
            // Markers are read by the same index as the stamp children, so questMarkers needs at
            // least as many entries as SubRoot has children. Extra markers are not shown.
            JSONObject item = m_json.GetField("questMarkers").list[i];
			ItemList[i].SetData(item);

			if(allDone && !item.GetField("done").b)
			{
				allDone = false;
			}

        }

		if (allDone)
		{
			btn_Clear.transform.Find("Text").GetComponent<Text>().color = new Color32(255, 255, 255, 255);
		}
		else {
			btn_Clear.transform.Find("Text").GetComponent<Text>().color = new Color32(255, 255, 255, 128);
		}

		btn_Clear.interactable = allDone;

	}

    public void QuestClear()
    {
        SingletonObject<TNNetworkUtil>._Instance.ClearQuest(QuestID, (JSONObject j) => {

			string m_text = string.Empty;
			// Only the first element of the reply is read. Its typ number selects coupon or point
			// text, and None leaves the message empty.
			switch((int)j.list[0].GetField("typ").n)
			{
				case (int)ClearType.None :
					 break;
				case (int)ClearType.Coupon:

					m_text = $"{j.list[0].GetField("cp").GetField("prdctName").str} 쿠폰을 획득하셨습니다";

					break;
				case (int)ClearType.Point:
					m_text = $"{j.list[0].GetField("pt").GetField("pntrAmt").n} 포인트리를 획득하셨습니다";
					break;
			}

			FormMessageBox.Open(ResourceManager._Instance.Load<FormMessageBox>("UI", "MessageBox"), "퀘스트완료", m_text, (FormMessageBox.btnType r) =>
			{
				FormMessageBox._MessageBox.gameObject.SetActive(false);
				UINavi ui = UIManager._Instance as UINavi;

				ui.RemoveQuestItem(this.gameObject);


			}, FormMessageBox.modalType.OK);
        });
    }
   
}
