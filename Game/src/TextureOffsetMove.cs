/*
 * Scrolls a RawImage texture sideways in steps: a coroutine started in Start sets the UV x offset,
 * waits MoveTimeDelay seconds, then adds MoveXValue, forever. With the defaults, the offset goes
 * 0, 0.1, 0.2 and so on at one-second intervals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIManager = UnityBase.UI.UIManager;

[RequireComponent(typeof(RawImage))]
public class TextureOffsetMove : MonoBehaviour
{
    RawImage Bg;
    float XPosition = 0;

    [SerializeField]
    float MoveTimeDelay = 1;

    [SerializeField]
    float MoveXValue = .1f;

    public void Start()
    {
        Bg = GetComponent<RawImage>();
        StartCoroutine(TextureMove());
    }

    IEnumerator TextureMove()
    {
        while(true)
        {
            Bg.uvRect = new Rect(XPosition,0,1,1);
            yield return new WaitForSeconds(MoveTimeDelay);
            XPosition += MoveXValue;
        }
    }
   


}
