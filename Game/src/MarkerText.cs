/*
 * Raises On_Text_Click when this object's collider is clicked; InitEvent drops every earlier
 * subscriber.
 */
using UnityEngine;

public class MarkerText : MonoBehaviour
{
    public event System.Action On_Text_Click = () => { };

    public void InitEvent()
    {
        On_Text_Click = null;
    }
    private void OnMouseDown()
    {
        On_Text_Click();
    }
}
