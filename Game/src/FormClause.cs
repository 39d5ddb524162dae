/*
 * Shows the terms screen. Items 1 and 2 are required toggles that enable OK, and item 3 is an
 * optional consent whose value is sent out when OK is pressed. Each item's button raises
 * On_Click_btn_Clause with a page address and a type number from 1 to 3, which FormClauseWeb uses
 * to choose its title.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;
using System.Collections.Generic;

public class FormClause : FormBase
{

	Button btn_Next, btn_Back;
	private List<Toggle> ToggleList = new List<Toggle>();
	public event System.Action<bool> On_Click_btn_Next = delegate { };
	 public event System.Action<string , int> On_Click_btn_Clause = delegate { };

	public override void Init()
	{
		if (!InitState)
		{
			InitState = true;
			Toggle _1toggle = transform.Find("Item1").Find("Toggle").GetComponent<Toggle>();
			Toggle _2toggle = transform.Find("Item2").Find("Toggle").GetComponent<Toggle>();
			Toggle _3toggle = transform.Find("Item3").Find("Toggle").GetComponent<Toggle>();
			transform.Find("Item1").Find("Button").GetComponent<Button>().onClick.AddListener(()=> On_Click_btn_Clause("https://m.terms-portal.example:15200/notice/agreement1.html" , 1));
			transform.Find("Item2").Find("Button").GetComponent<Button>().onClick.AddListener(()=> On_Click_btn_Clause("https://m.terms-portal.example:15200/notice/agreement2.html" , 2));
			transform.Find("Item3").Find("Button").GetComponent<Button>().onClick.AddListener(()=> On_Click_btn_Clause("https://m.terms-portal.example:15200/notice/agreement3.html" , 3));
			
			// Only the first two toggles go into ToggleList, so the third never affects whether OK
			// is enabled.
			ToggleList.Add(_1toggle);
			ToggleList.Add(_2toggle);

			for (int i = 0; i < ToggleList.Count; i++)
			{
				ToggleList[i].onValueChanged.AddListener((bool state) =>
				{
					this.On_Change_Value();
				});
			}

			btn_Next = transform.Find("btn_OK").GetComponent<Button>();
			// The third toggle's value is read at click time and is sent even when its row is
			// hidden for guest logins.
			btn_Next.onClick.AddListener(() => On_Click_btn_Next(_3toggle.isOn));

			btn_Back = transform.Find("TopPanel").Find("btn_Back").GetComponent<Button>();
			btn_Back.onClick.AddListener(() => On_Click_btn_Back());

			// Guest logins hide the third item's row and the other handled type shows it; any
			// other login type leaves it as the scene set it.
			switch(UnityBase.Pattern.Singleton<GlobalData>._Instance.loginType)
			{
				case GlobalData.LoginType.GUEST :
						_3toggle.transform.parent.gameObject.SetActive(false);
						break;
				case GlobalData.LoginType.LIIVMATE :
						_3toggle.transform.parent.gameObject.SetActive(true);
						break;
			}
		}
	}

	/// <summary>
	/// 토글 상태 변경시
	/// </summary>
	void On_Change_Value()
	{
		// With item 1 on and item 2 off, FindAll returns one toggle, so the count is not 2 and OK
		// is disabled.
		btn_Next.interactable = (ToggleList.FindAll((Toggle m) => m.isOn).Count == 2) ? true : false;
	}

	/// <summary>
    ///  btn_Back 클릭
    /// </summary>
	void On_Click_btn_Back()
	{
		UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_LogIn);
	}

}
