/*
 * Event popup: SetData fills in the title and message and stores an address, and the View button
 * raises On_Click_btn_View with that address.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;

public class FormEvent : FormBase{

	private string Url;
	private Text tx_title;
	private Text tx_message;
	private Button btn_View;
	private Button btn_Close;

	public event System.Action<string> On_Click_btn_View = (string m_url) => {  };

	public override void Init()
	{
		if (!InitState)
		{
			InitState = true;
			tx_title = transform.Find("TitleText").GetComponent<Text>();
			tx_message = transform.Find("TextBox").GetComponent<Text>();
			btn_View = transform.Find("btn_View").GetComponent<Button>();
			btn_Close = transform.Find("btn_Close").GetComponent<Button>();

			// Url is read at click time, so the address from the latest SetData call is the one
			// sent.
			btn_View.onClick.AddListener(() => On_Click_btn_View(Url));
			btn_Close.onClick.AddListener(() => Close());
			
		}
	}

	public void SetData(string m_title, string m_message , string m_url)
	{
		// SetData initialises the form itself but does not open it.
		Init();
		tx_title.text = m_title;
		tx_message.text = m_message;
		Url = m_url;
	}
}
