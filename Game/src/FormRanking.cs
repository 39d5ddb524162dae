/*
 * Ranking popup that fills fixed rank rows and a separate "my rank" row from a JSON list. Init
 * collects one row per child of ItemRoot. The JSON-taking Open picks icon and title sprites for
 * the game type, clears all rows, then places each entry by its rank before showing the form.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;

public class FormRanking : FormBase
{

    [SerializeField]
    List<Sprite> IconList = new List<Sprite>();

    [SerializeField]
    List<Sprite> TitleList = new List<Sprite>();

    GameRankItem myRank;

    /// <summary>
    /// Rows are kept in child order under ItemRoot, so child i shows rank i + 1.
    /// </summary>
    List<GameRankItem> ItemList = new List<GameRankItem>();

    Image gameIcon = null;
    Image gameTitle = null;

    Button btn_Close;

    public FormRanking()
    {

    }

    public override void Init()
    {
        if (InitState == false)
        {
            InitState = true;

            gameIcon = transform.Find("Icon").GetComponent<Image>();
            gameTitle = transform.Find("Img_Title").GetComponent<Image>();

            btn_Close = transform.Find("btn_Close").GetComponent<Button>();

            Transform tm = transform.Find("ItemRoot");

            for (int i = 0; i < tm.childCount; i++)
            {
                ItemList.Add(tm.GetChild(i).GetComponent<GameRankItem>());
            }

            myRank = transform.Find("MyRank").GetComponent<GameRankItem>();

            btn_Close.onClick.AddListener(() => {
                Close();
            });

        }
    }

    /// <summary>
    /// This uses gameIcon and gameTitle, so Init must have run first. Game types other than 1 and 2
    /// keep the previous sprites but still clear the rows.
    /// </summary>
    public void SetData(int m_gameType)
    {
        switch(m_gameType)
        {
            //ar 게임
            case 1:
                gameIcon.sprite = IconList[0];
                gameTitle.sprite = TitleList[0];
                break;
            //standard 게임
            case 2:
                gameIcon.sprite = IconList[1];
                gameTitle.sprite = TitleList[1];
                break;
        }

        for (int i=0;i< ItemList.Count;i++)
        {
            ItemList[i].Remove();
        }

    }

    /// <summary>
    /// 결과 20순위를 받아옴.
    /// </summary>
    /// <param name="m_json"></param>
    public void Open(JSONObject m_json, int m_gameType)
    {
        Init();


        SetData(m_gameType);

        // The "my rank" row is cleared on every open and filled only if an entry is flagged as the
        // player's own.
        myRank.Remove();

        if (m_json.IsNull == false)
        {
            for (int i = 0; i < m_json.list.Count; i += 1)
            {
                if (m_json[i].GetField("me").b == true)
                {
                    myRank.SetData(m_json[i]);
                }
                else
                {
                    // The numeric rank is 1-based, so rank 3 goes to ItemList[2]. A rank below 1
                    // or above the number of rows would index outside the list.
                    ItemList[(int)(m_json[i].GetField("rnk").n - 1f)].SetData(m_json[i]);
                }
            }
        }

        // This calls the inherited parameterless Open, which shows the form after all rows are
        // filled.
        Open();

    }
}
