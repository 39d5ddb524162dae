/*
 * Turns a button into an expandable menu. Clicking it shows the SubButtons child under
 * buttonMovePanel, and a click on that panel closes the menu. When Interast is set, LateUpdate
 * animates opening and closing by sliding each sub-button between a start and an end position, and
 * the menu closes only when the reverse run reaches zero. Sub-button clicks raise
 * On_Click_btn_SubButton with the button's name, and On_Open_SubBUtton reports each open and
 * close. Init runs from Start and must run before the click handlers or isOpenButton are used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;


public class ExtendButton : MonoBehaviour
{
    public enum AnimType
    {
        Play,
        Reverse,
        None
    }

    public AnimType _RunType
    {
        get { return RunType; }

    }
    /// <summary>
    /// RunType is Play while opening, Reverse while closing and None when idle; LateUpdate animates
    /// only while it is Play or Reverse.
    /// </summary>
    AnimType RunType = AnimType.None;
    [SerializeField]
    private float RunTime = 1f;
    [SerializeField]
    private bool Interast = false;

    private bool InitState = false;
    Button btn_Extend;
    private Button[] btn_SubList;

    public bool isOpenButton
    {
        get
        {
            return SubButtons.activeSelf;
        }
    }

    GameObject SubButtons;

    GridLayoutGroup Layout;

    RectTransform[] RectTransform;

    private Vector2[] StartPostion;
    private Vector2[] EndPosition;


    /// <summary>
    /// Progress of the animation, from 0 at the start positions to 1 at the end positions.
    /// </summary>
    private float Value;

    public event Action<string> On_Click_btn_SubButton = delegate { };

    [SerializeField]
    private EventTrigger buttonMovePanel;

    /// <summary>
    /// Built once in Init. Open adds it to buttonMovePanel's triggers and close removes it, so a
    /// panel click closes an open menu.
    /// </summary>
    EventTrigger.Entry entry;

    public event Action<bool> On_Open_SubBUtton = delegate { };
    
    public void Start()
    {
        Init();
    }

    void Init()
    {
        if (!InitState)
        {

            InitState = true;

            btn_Extend = this.GetComponent<Button>();
            SubButtons = this.transform.Find("SubButtons").gameObject;

            Layout = SubButtons.GetComponent<GridLayoutGroup>();

            btn_SubList = SubButtons.transform.GetComponentsInChildren<Button>(true);

            RectTransform = new RectTransform[btn_SubList.Length];
            StartPostion = new Vector2[btn_SubList.Length];
            EndPosition = new Vector2[btn_SubList.Length];

            for (int i = 0; i < btn_SubList.Length; i++)
            {
                RectTransform[i] = btn_SubList[i].GetComponent<RectTransform>();

                StartPostion[i] = new Vector2(RectTransform[i].anchoredPosition.x, -RectTransform[i].sizeDelta.y * 0.5f); // x는 고정 시킴 y만 조절 하도록

                // End positions are the anchored positions the sub-buttons have when Init runs.
                EndPosition[i] = RectTransform[i].anchoredPosition;

            }
            btn_Extend.onClick.AddListener(() => { On_Click_btn_Extend(); });

            for (int i = 0; i < btn_SubList.Length; i++)
            {
                // Copying the name into a local inside the loop gives each listener its own name.
                string Name = btn_SubList[i].name;

                btn_SubList[i].onClick.AddListener(() => { On_Click_btn_SubButtons(Name); });

            }

            if (entry == null)
            {
                entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerClick;
                entry.callback.AddListener((eventData) => { On_Click_buttonMovePanel(); });

            }
        }
    }


    public void LateUpdate()
    {

        if (Interast)
        {
            if (RunType == AnimType.Play || RunType == AnimType.Reverse)
            {
                switch (RunType)
                {
                    case AnimType.Play:
                        // Example: with RunTime 0.5, a 0.02 s frame adds 0.04, so Play reaches 1
                        // after 25 frames.
                        Value = Mathf.Clamp01(Value + (Time.deltaTime / RunTime));
                        break;
                    case AnimType.Reverse:
                        Value = Mathf.Clamp01(Value - (Time.deltaTime / RunTime));
                        break;

                }

                for (int i = 0; i < btn_SubList.Length; i++)
                {
                    RectTransform[i].anchoredPosition = Vector2.Lerp(StartPostion[i], EndPosition[i], Value);
                }

                if (Value >= 1)
                {
                    Value = 1;
                    RunType = AnimType.None;
                    // While the layout is disabled it does not reposition the sub-buttons, so the
                    // lerped positions stay in place until the run ends.
                    Layout.enabled = true;
                }

                if (Value <= 0)
                {

                    // Only a finished Reverse hides the menu and reports it closed.
                    if (RunType == AnimType.Reverse)
                    {
                        On_Open_SubBUtton(false);
                        MoveSubButton(false);
                    }
                    Value = 0;
                    RunType = AnimType.None;
                    Layout.enabled = true;


                }


            }

        }

    }

    /// <summary>
    /// Does nothing when buttonMovePanel is unset. Otherwise it shows or hides SubButtons and the
    /// panel together, puts SubButtons under the panel while open and moves it back under this
    /// object on close.
    /// </summary>
    private void MoveSubButton(bool State)
    {

        if (buttonMovePanel != null)
        {

            SubButtons.SetActive(State);
			buttonMovePanel.gameObject.SetActive(State);


            if (State)
            {

                SubButtons.transform.SetParent(buttonMovePanel.transform);

            }
            else
            {

                SubButtons.transform.SetParent(transform);
            }
        }
    }

    void On_Click_btn_Extend()
    {
        if (Interast)
        {

            Layout.enabled = false;

            RunType = AnimType.Play;
        }

        MoveSubButton(true);

        buttonMovePanel.triggers.Add(entry);

        On_Open_SubBUtton(true);

    }

    public void On_Click_buttonMovePanel()
    {

        // With animation, LateUpdate finishes the close when Value reaches 0; without it, the menu
        // closes here at once.
        if (Interast)
        {
            Layout.enabled = false;
            RunType = AnimType.Reverse;
        }
        else
        {
            On_Open_SubBUtton(false);
            MoveSubButton(false);
        }
        buttonMovePanel.triggers.Remove(entry);

    }

    void On_Click_btn_SubButtons(string btn_Name)
    {
        if (Interast)
        {
            StartCoroutine(DelayEvent(btn_Name));
        }
        else
        {
            On_Click_btn_SubButton(btn_Name);
        }
    }

    private IEnumerator DelayEvent(string btn_Name)
    {
        yield return new WaitForSeconds(RunTime);

        On_Click_btn_SubButton(btn_Name);
    }
}
