/*
 * Starting-pet picker that loads selectable pets into a 3D scroll view. On select, it sends the
 * chosen index through On_Click_btn_Select_Send and turns off the view's grid effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;
using System;
using UnityBase.Resource;
using UnityBase.Pattern;

public class FormSelectPet : FormBase
{

    Button btn_Select;

    [SerializeField]
    SelectPet3DScroll subFormPet3D;

    public event Action<int> On_Click_btn_Select_Send =

        (int m_selectIndex) => { };

    public FormSelectPet()
    {

    }

    public override void Init()
    {
        if (InitState == false)
        {
            InitState = true;

            btn_Select = transform.Find("btn_Select").GetComponent<Button>();

            subFormPet3D.Load(Singleton<GlobalData>._Instance.LD_PetData.GetStartSelectPetList());

            // Both listeners run on every click. The index is read by the first one, which is
            // added before the one that turns off the grid.
            btn_Select.onClick.AddListener(() => {

                On_Click_btn_Select_Send(GetSelectedPetIndex());

            });

            btn_Select.onClick.AddListener(() =>
            {
                On_CLick_btn_Select();
            });
        }
    }

    int GetSelectedPetIndex()
    {
        // The index is whatever the scroll view holds as selected at the moment of the click.
        return subFormPet3D._SelectIndex;
    }

    /// <summary>
    /// 선택완료버튼 누를 시 씬같은 3D 효과 제거
    /// </summary>
    void On_CLick_btn_Select()
    {
        subFormPet3D.Off_Grid();
    }
}
