using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the number of checked child toggles between one and MaxSelectCount.
/// </summary>
public class MultiToogleGroup : MonoBehaviour {

    [SerializeField]
    private int MaxSelectCount=1;
    private List<Toggle> ChildToggleLIst = new List<Toggle>();
    
    /// <summary>
    /// Call this only once per group, because every call adds another listener to each toggle.
    /// Each toggle's isOn is set before its listener is added, so loading the list fires no
    /// On_Value_Change.
    /// </summary>
    public void Init(List<string> IsOn_Index)
    {
        ChildToggleLIst.Clear();
        ChildToggleLIst.AddRange(GetComponentsInChildren<Toggle>());

        for (int i = 0; i < ChildToggleLIst.Count; i++)
        {
            Toggle tg = ChildToggleLIst[i];
            tg.isOn = IsOn_Index.Contains(tg.name);
            ChildToggleLIst[i].onValueChanged.AddListener((bool state) => On_Value_Change(state, tg));
            
        }
    }

    private void On_Value_Change(bool state,Toggle tg)
    {
        // Over the limit, the toggle just changed is unchecked again. If MaxSelectCount is 1 and a
        // second toggle is checked, that second toggle is undone.
        if (ChildToggleLIst.FindAll(m => m.isOn).Count > MaxSelectCount)
        {
            tg.isOn = false;
        }

        // The last checked toggle cannot be unchecked, so the group is never left empty.
        if (ChildToggleLIst.FindAll(m => m.isOn).Count <= 0)
        {
            tg.isOn = true;
        }
    }
}
