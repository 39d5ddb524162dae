/*
 * Tints a toggle's icon and label between two colours: StartColor when the toggle is on and
 * EndColor when it is off. Awake subscribes to the toggle, and Start then finds the Icon and Label
 * children if they were not assigned and snaps the colours to the current state. With IsLateChange
 * set, a change only sets a direction, and LateUpdate fades Value between 0 and 1 each frame.
 * Without it, the colours switch at once.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable so both colours can be set in the Inspector.
/// </summary>
[System.Serializable]
public class ChangeColorSet
{
    public Color32 StartColor;
    public Color32 EndColor;
}

public class ToggleIconTextColorChange : MonoBehaviour
{

    public enum AnimType
    {
        Play,
        None
    }

    [SerializeField]
    private Image tg_Icon;
    [SerializeField]
    private Text tg_Text;

    [SerializeField]
    private ChangeColorSet Icon_Color = new ChangeColorSet();

    [SerializeField]
    private ChangeColorSet text_Color = new ChangeColorSet();

    private Toggle tg;

    [SerializeField]
    private bool IsLateChange = false;


    private AnimType RunType = AnimType.None;

    /// <summary>
    /// Step per frame, so a full fade takes 1 / 0.02 = 50 frames, and it takes longer at lower
    /// frame rates.
    /// </summary>
    private const float nomaliseSpeed = 0.02f;

    private float Value;
    private float speed;

    public void Awake()
    {
        tg = GetComponent<Toggle>();
        tg.onValueChanged.AddListener(OnIconColorChange);
    }

    public void Start()
    {
        Init();
    }

    private void Init()
    {
        if(tg_Icon==null)
        {
            tg_Icon = transform.Find("Icon").GetComponent<Image>();
        }

        if(tg_Text==null)
        {
            tg_Text = transform.Find("Label").GetComponent<Text>();
        }

        if (tg.isOn)
        {
            tg_Icon.color = Icon_Color.StartColor;
            tg_Text.color = text_Color.StartColor;
            // Value 0 matches StartColor (on) and 1 matches EndColor (off), the same scale
            // LateUpdate lerps along.
            Value = 0;
        }
        else
        {
            tg_Icon.color = Icon_Color.EndColor;
            tg_Text.color = text_Color.EndColor;
            Value = 1;
        }

      
    }

    public void LateUpdate()
    {
        switch (RunType)
        {
            case AnimType.Play :
                {
                    Value += speed;
                    Value = Mathf.Clamp01(Value);
                    tg_Icon.color = Color32.Lerp(Icon_Color.StartColor, Icon_Color.EndColor, Value);
                    tg_Text.color = Color32.Lerp(text_Color.StartColor, text_Color.EndColor, Value);
                    // Clamping makes the value land exactly on 0 or 1, which is what stops the
                    // fade.
                    if (Value <= 0 || Value >= 1)
                    {
                        RunType = AnimType.None;
                    }
                }
                break;
         }
    }
   
    public void OnIconColorChange(bool OnState)
    {
        if (OnState)
        {
            if (IsLateChange)
            {
                // Only the direction changes, so toggling mid-fade reverses from the current Value
                // instead of restarting.
                speed = -nomaliseSpeed;
                if (RunType == AnimType.None)
                {
                    RunType = AnimType.Play;
                }
            }
            else
            {
                tg_Icon.color = Icon_Color.StartColor;
                tg_Text.color = text_Color.StartColor;
            }
        }
        else
        {
            if (IsLateChange)
            {
                speed = nomaliseSpeed;
                if (RunType == AnimType.None)
                {
                    RunType = AnimType.Play;
                }
            }
            else
            {
                tg_Icon.color = Icon_Color.EndColor;
                tg_Text.color = text_Color.EndColor;
            }
           
        }
    }


    
}
