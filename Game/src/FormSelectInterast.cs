/*
 * Interest picker: a group of toggles is preset from the user's saved interests. On select, the
 * names of the checked toggles are joined into one string and passed to the
 * On_Click_btn_Select_Send event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;
using System;
using UnityBase.Resource;
using UnityBase.Pattern;

public class FormSelectInterast : FormBase
{

    public const string SplitString = ",";

    Button btn_Select;
    ToggleGroup subFormInterast;

    public event Action<string> On_Click_btn_Select_Send =

        (string m_selectIndex) => { };

    public FormSelectInterast()
    {

    }

    public override void Init()
    {
        if (InitState == false)
        {
            InitState = true;

            btn_Select = transform.Find("btn_Select").GetComponent<Button>();
            subFormInterast = transform.Find("subFormInterest").GetComponent<ToggleGroup>();

            // The toggles are preset from the user's stored interest value once, when the form is
            // first initialized.
            subFormInterast.GetComponent<MultiToogleGroup>().Init(Singleton<GlobalData>._Instance.userdata.Interast);

            btn_Select.onClick.AddListener(() =>
            {

                On_Click_btn_Select_Send(GetSelectedInterastIndex());

            });
        }
    }

    string GetSelectedInterastIndex()
    {

        //선택된 항목에 대한  String 을 만든다.

        string SelectedString = string.Empty;

        // Every child of the group is expected to have a Toggle component.
        int ChildCount = subFormInterast.transform.childCount;

        for (int i = 0; i < ChildCount; i++)
        {
            Toggle H_Toggle = subFormInterast.transform.GetChild(i).GetComponent<Toggle>();

            if (H_Toggle.isOn == true)
            {
                // Each checked toggle name is followed by the separator, so toggles named "1" and
                // "3" give "1,3," with a trailing comma. With nothing checked, the result is an
                // empty string.
                SelectedString += string.Format("{0}{1}", H_Toggle.name, SplitString);
            }
        }

        return SelectedString;
    }
}
