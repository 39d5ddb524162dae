/*
 * Builds the coupon list from the AR game log and gives access to an external app. Init runs once:
 * it wires the back and app buttons and asks TNNetworkUtil for the log. The callback recycles row
 * objects between View and ItemPool, cloning Item only when the pool is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.Pattern;
using UnityBase.UI;
using UnityBase.Resource;
using UnityEngine.EventSystems;
using System;

public class FormCoupon : FormBase
{
	public GameObject Item;
    public RectTransform View;

    Button btn_Back;

    [SerializeField]
    Transform ItemPool;
    [SerializeField]
    RectTransform Contents;

    Button btn_liivmate;

    public override void Init()
    {
        if(InitState == false)
        {
            InitState = true;
            var Head = transform.Find("TopPanel");
            btn_Back = Head.transform.Find("Back").GetComponent<Button>();
            btn_Back.onClick.AddListener(() => 
            { OnClick(); });
            btn_liivmate = transform.Find("btn_liivmate").GetComponent<Button>();
            btn_liivmate.onClick.AddListener(() => { On_Click_liivmate(); });

            SingletonObject<TNNetworkUtil>._Instance.GetArGameLog((JSONObject j) => {

                int count = View.transform.childCount;
                // Children are always taken at index 0 because each SetParent removes that child
                // from View, so count moves empty the view.
                for (int i = 0; i < count; i++)
                {
                    View.transform.GetChild(0).gameObject.SetActive(false);
                    View.transform.GetChild(0).SetParent(ItemPool);
                }

                if (!j.IsNull)
                {
                    Contents.anchoredPosition = Vector2.zero;
                    // Content height grows by 220 per entry, so three entries give a height of
                    // 660, and the content is moved back to its anchored origin.
                    Contents.sizeDelta = new Vector2(1080, 220 * j.list.Count);
                    for (int i = 0; i < j.list.Count; i++)
                    {
                        Transform iTransform = null;
                        if (ItemPool.transform.childCount > 0)
                        {
                            iTransform = ItemPool.transform.GetChild(0);
                        }
                        if (iTransform == null)
                        {
                            GameObject clone = Instantiate(this.Item);
                            iTransform = clone.transform;
                        }
                        iTransform.SetParent(View.transform);
                        iTransform.GetComponent<CouponItem>().SetData(j.list[i]);

                        iTransform.gameObject.SetActive(true);
                    }
                }

            });
        }
    }

    void On_Click_liivmate()
    {
        // On Android another app is launched by its package name; every other platform, the editor
        // included, goes through the iOS manager.
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            SingletonObject<AndroidManager>._Instance.RunApp("com.dratetix.kat.liivmate");
        }
        else
        {
            SingletonObject<IOSManager>._Instance.RunLiivmate();
        }
    }


    private void OnClick()
    {
        Close();
    }

}
