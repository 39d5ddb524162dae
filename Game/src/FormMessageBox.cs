/*
 * Shows a reusable modal dialog with a title, body text and one or two buttons, and reports the
 * pressed button through a callback. Open lazily clones a template under the UI manager's
 * transform. It keeps one instance for network-check messages and another for all other messages,
 * and reuses each on later calls. Each call runs SetData, which rewrites the texts, swaps the
 * callback and lays out the buttons, and then activates the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityBase.UI;
using UnityBase.Pattern;

using Message = System.Collections.Hashtable;

public class FormMessageBox : FormBase
{
	/// <summary>
	/// Kept separate from _MessageBox, so a network dialog and a general dialog are distinct
	/// objects and filling one does not overwrite the other's texts or callback.
	/// </summary>
	public static FormMessageBox _NetCheckErrorBox = null;
	public static FormMessageBox _MessageBox = null;

	public enum btnType { OK, CANCLE};
	public enum modalType { OK, OKCANCLE, NET };

	Button btn_Yes;
	Button btn_No;
    
	Text Title;
	Text TextBox;

    /// <summary>
    /// Starts as a no-op, so the button listeners can raise it before any SetData call.
    /// </summary>
    public event Action<btnType> On_Click_btn = delegate (btnType btnType)
    {
        return;
    };

    public override void Init()
    {
        // Guards against adding the click listeners twice, which would fire On_Click_btn twice per
        // click.
        if (InitState == false)
        {
            InitState = true;
            btn_Yes = transform.Find("btn_Yes").GetComponent<Button>();
            btn_No = transform.Find("btn_No").GetComponent<Button>();

            Title = transform.Find("TitleText").GetComponent<Text>();
            TextBox = transform.Find("TextBox").GetComponent<Text>();

            btn_Yes.onClick.AddListener(() => {
                On_Click_btn(btnType.OK);
            });
            btn_No.onClick.AddListener(() => {
                On_Click_btn(btnType.CANCLE);
            });
        }
    }

    void Destroy()
	{
		_MessageBox = null;
	}
	void SetData(string m_Title, string m_Text, Action<btnType> modalEvent, modalType m_boxType)
	{
		Title.text = m_Title;
		TextBox.text = m_Text;
		// Assignment replaces every earlier handler, so only the latest Open call's callback hears
		// a click; a null callback becomes a no-op.
		On_Click_btn = modalEvent ?? delegate (btnType btnType) { };

		// modalType.NET needs no case here because Open always passes OKCANCLE for it.
		switch (m_boxType)
		{
			case modalType.OK:
				btn_No.gameObject.SetActive(false);
				RectTransform rtr_yes = btn_Yes.GetComponent<RectTransform>();
				// In the OK layout the lone Yes button is centered at x 0 with the full 1080
				// width; OKCANCLE puts it at x -270 with half that width, 540, leaving the right
				// half for No.
				rtr_yes.anchoredPosition = new Vector2(0, -260);
				rtr_yes.sizeDelta = new Vector2(1080, 128);
				btn_Yes.gameObject.SetActive(true);
				break;
			case modalType.OKCANCLE:
				btn_No.gameObject.SetActive(true);
				RectTransform rtr = btn_Yes.GetComponent<RectTransform>();
				rtr.anchoredPosition = new Vector2(-270, -260);
				rtr.sizeDelta = new Vector2(540, 128);
				btn_Yes.gameObject.SetActive(true);
				break;
		}
    }

	public static void Open(FormMessageBox BaseModal, string Title, string Text, Action<btnType> ModalEvent = null, modalType m_boxType = modalType.OKCANCLE)
	{
		if(m_boxType == modalType.NET)
		{
			if(_NetCheckErrorBox == null)
			{
				GameObject modal = GameObject.Instantiate(BaseModal.gameObject);
				modal.transform.SetParent(UnityBase.UI.UIManager._Instance.transform);
				modal.transform.localPosition = Vector3.zero;
				modal.transform.localScale = Vector3.one;
				_NetCheckErrorBox = modal.GetComponent<FormMessageBox>();
				_NetCheckErrorBox.Init();
            }
            _NetCheckErrorBox.SetData(Title, Text, ModalEvent, modalType.OKCANCLE);
            _NetCheckErrorBox.gameObject.SetActive(true);
        }
		else
		{
			if(_MessageBox == null)
			{
				GameObject modal = GameObject.Instantiate(BaseModal.gameObject);
				modal.transform.SetParent(UnityBase.UI.UIManager._Instance.transform);
				modal.transform.localPosition = Vector3.zero;
				modal.transform.localScale = Vector3.one;
                _MessageBox = modal.GetComponent<FormMessageBox>();
                _MessageBox.Init();
            }
            _MessageBox.SetData(Title, Text, ModalEvent, m_boxType);
            _MessageBox.gameObject.SetActive(true);
        }
	}
}
