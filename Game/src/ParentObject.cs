/*
 * Groups Block children and relays their clear-animation and out-block events to listeners of this
 * object. While _RunType is Play or Reverse, LateUpdate ping-pongs a value between 0 and 1 that
 * pulses the scale between 0.28 and 0.32 and tilts the rotation toward (20, -20, 0).
 */
using System.Collections.Generic;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.UI;

public class ParentObject : MonoBehaviour
{
    /// <summary>
    /// Both events start with empty handlers, so the relay methods can raise them without null
    /// checks.
    /// </summary>
    public event System.Action<MapData> OutBlock = (mapdata) => { };
    public event System.Action On_ClearAnimation = () => { };
    public enum AnimType
    {
        Play,
        Reverse,
        None
    }
    private float RotateValue;
    private AnimType RunType = AnimType.None;
    private List<Block> ChildBlocks = new List<Block>();

    public AnimType _RunType
    {
        get
        {
            return RunType;
        }
        set
        {
            RunType = value;
        }
    }
    /// <summary>
    /// Write-only, letting a caller choose the starting phase of the pulse.
    /// </summary>
    public float _RotateValue
    {
        set
        {
            RotateValue = value;
        }
    }
    public List<Block> _ChildBlocks
    {
        get
        {
            return ChildBlocks;
        }
    }

    public void LateUpdate()
    {
        if (RunType != AnimType.None)
        {
            switch (RunType)
            {
                case AnimType.Play:
                    // A step of 0.01 per frame makes one sweep from 0 to 1 take 100 frames, so the
                    // speed follows the frame rate.
                    RotateValue += 0.01f;
                    break;
                case AnimType.Reverse:
                    RotateValue -= 0.01f;
                    break;
            }
            // After clamping, reaching 1 switches to Reverse and reaching 0 to Play, so the pulse
            // never stops by itself; setting None freezes the current pose.
            RotateValue = Mathf.Clamp01(RotateValue);
            if (RotateValue <= 0)
            {
                RunType = AnimType.Play;
            }
            if (RotateValue >= 1)
            {
                RunType = AnimType.Reverse;
            }
            // For example, a value of 0.5 gives a scale of 0.30 and a rotation halfway to (20,
            // -20, 0).
            this.transform.localScale = Vector3.Lerp(Vector3.one * 0.28f, Vector3.one * 0.32f, RotateValue);
            this.transform.localRotation = Quaternion.Lerp(Quaternion.Euler(Vector3.zero), Quaternion.Euler(new Vector3(20, -20, 0)), RotateValue);
        }
    }
    public void AddChildBlock(Block childBlock)
    {
        ChildBlocks.Add(childBlock);
    }
    /// <summary>
    /// Passes the same state to each registered child block.
    /// </summary>
    public void SetEffect(bool state)
    {
        for (int i = 0; i < ChildBlocks.Count; i++)
        {
            ChildBlocks[i].SetEffect(state);
        }
    }
    public void On_ChildClearAnimation()
    {
        On_ClearAnimation();
    }
    public void On_OutBlockEvent(MapData mapdata)
    {
        OutBlock(mapdata);
    }
}
