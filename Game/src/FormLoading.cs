/*
 * Animates a loading label by cycling it through four texts, from "LOADING" to "LOADING...", every
 * 0.2 seconds. Init finds the child label, registers the form on the UI manager's form stack, then
 * starts the endless coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityBase.UI;
using UnityBase.Pattern;

using Message = System.Collections.Hashtable;

public class FormLoading : FormBase
{
    Text LoadingText;

    public FormLoading() { }

    public override void Init()
    {
        LoadingText = transform.Find("Text").GetComponent<Text>();

        UIManager._Instance.PushFormStack(this);

        StartCoroutine(Loading());
    }
    IEnumerator Loading()
    {
        int ct = 0;
        while (true)
        {
            if (ct % 4 == 0)
            {
                LoadingText.text = "LOADING";
            }
            if (ct % 4 == 1)
            {
                LoadingText.text = "LOADING.";
            }
            if (ct % 4 == 2)
            {
                LoadingText.text = "LOADING..";
            }
            if (ct % 4 == 3)
            {
                LoadingText.text = "LOADING...";
            }
            // ct only rises, so ct % 4 repeats 0, 1, 2, 3; the loop never exits and runs until
            // Unity stops the coroutine along with its object.
            ct++;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
