/*
 * Pet status bar. Init finds the name, level, gold, experience and condition widgets, subscribes
 * SetState to user-data refreshes and asks for one. From then on the display follows every refresh
 * until OnDestroy unsubscribes. SetState takes the pet name from GlobalData by PetType, not from
 * the passed data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;
using UnityBase.Pattern;

public class FormState : FormBase 
{
    /// <summary>
    /// 애완동물 이름
    /// </summary>
    Text Name;
    /// <summary>
    /// 레벨
    /// </summary>
    Text LV;
    /// <summary>
    /// 금액
    /// </summary>
    Text Price;
    /// <summary>
    /// 경험치
    /// </summary>
    Slider Exp;
    /// <summary>
    /// 애완동물의 기분 혹은 현재 컨디션
    /// </summary>
    Slider Condition;

    Image BackGround;

    public override void Init ()
    {
        Name = transform.Find ("Name").GetComponent<Text> ();
        LV = transform.Find ("LV").GetComponent<Text> ();
        Price = transform.Find ("Price").GetComponent<Text> ();
        Exp = transform.Find ("HPSlider").GetComponent<Slider> ();
        Condition = transform.Find ("FeelSlider").GetComponent<Slider> ();
        BackGround = GetComponent<Image> ();

        GlobalData._Instance.userdata.On_RefreshData += SetState;
        GlobalData._Instance.userdata.Refresh ();
    }

    public void SetState(UserData data)
    {
        Name.text = GlobalData._Instance.LD_PetData.GetPetData (GlobalData._Instance.userdata.PetType).Name;

        LV.text = string.Format ("LV {0}", data.LV);

        Price.text = data.Gold.ToString ();

        // Condition is always shown on a fixed 0 to 100 scale.
        Condition.minValue = 0;
        Condition.maxValue = 100;

        Condition.value = (float)data.Condition;

        int maxlv = GlobalData._Instance.LD_ExpData.GetMaxLevel ();
        // Below the max level, the slider spans this level's Exp threshold to the next level's.
        // For example, thresholds of 100 and 250 with Exp 175 fill it halfway. At or above the max
        // level, the 0..1 range with value 1 shows it full.
        if (maxlv > data.LV)
        {
            ExpData curExpData = GlobalData._Instance.LD_ExpData.GetLevelExpData (data.LV);
            ExpData nextExpData = GlobalData._Instance.LD_ExpData.GetLevelExpData (data.LV + 1);

            Exp.minValue = curExpData.Exp;
            Exp.maxValue = nextExpData.Exp;
            Exp.value = (float)data.Exp;
        }
        else
        {
            Exp.minValue = 0;
            Exp.maxValue = 1;
            Exp.value = 1;
        }
    }

    /// <summary>
    /// true makes the background white; false makes it black.
    /// </summary>
    public void SetBG (bool state)
    {
        if (state)
        {
            BackGround.color = Color.white;
        }
        else
        {
            BackGround.color = Color.black;
        }
    }

    void OnDestroy ()
    {
        GlobalData._Instance.userdata.On_RefreshData -= SetState;
    }
}
