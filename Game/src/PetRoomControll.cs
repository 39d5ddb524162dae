/*
 * Places furniture in the room under the serialized ObjectRoot according to the user's saved
 * usage. Init shows each furniture item marked in use and hides the others. ChangeCapendery
 * toggles one item, first hiding a used item of the same type so the new piece takes its spot.
 * Each piece is instantiated once from the "Capendery" resources, named after its object, and
 * afterwards only toggled active through Find by that name.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityBase.Pattern;
using UnityBase.Resource;

/// <summary>
/// pet
/// </summary>
public class PetRoomControll : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last awoken instance is the one returned.
    /// </summary>
    private static PetRoomControll Instance;

    [SerializeField]
    Transform ObjectRoot;

    public static PetRoomControll _Instance
    {
        get { return Instance; }
    }

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    /// <summary>
    /// 사용중인 가구 설정
    /// </summary>
    public void Init()
    {
        // Init can run again from outside; each call just re-syncs every piece's active state with
        // its IsUse flag.
        List<UserItemData> _ItemData = Singleton<GlobalData>._Instance.GetUserCapenderyItem();

        for (int i = 0; i < _ItemData.Count; i++)
        {
            if (_ItemData[i].IsUse)
                On_Capendery(Singleton<GlobalData>._Instance.LD_ItemData.GetItemData(_ItemData[i].BaseID));
            else
                Off_Capendery(Singleton<GlobalData>._Instance.LD_ItemData.GetItemData(_ItemData[i].BaseID));
        }
    }

    //가구 변경
    public void ChangeCapendery(UserItemData CapenderyData)
    {
        ItemData Capendery = Singleton<GlobalData>._Instance.LD_ItemData.GetItemData(CapenderyData.BaseID);

        // Toggle: a used item is removed; otherwise a used item of the same type is removed first,
        // then this one is placed and marked used.
        if (CapenderyData.IsUse)
        {
            Off_Capendery(Capendery);
            CapenderyData.IsUse = false;
        }
        else
        {
            //OffType
            Off_Capendery_Type(Capendery);

            On_Capendery(Capendery);
            CapenderyData.IsUse = true;
        }
    }

    //오브젝트 위치에 따라 
    private void Off_Capendery_Type(ItemData Capendery)
    {
        //생성된 아이템 제거
        UserItemData Data = Singleton<GlobalData>._Instance.userItemData.Find(m => m.Type == Capendery.Type && m.IsUse == true);
        // Find returns the first used item of the same type; when none exists nothing is hidden.
        if (Data != null)
        {
            ItemData data_Capendery = Singleton<GlobalData>._Instance.LD_ItemData.GetItemData(Data.BaseID);
            Off_Capendery(data_Capendery);

            //착용 처리 끈다
            Data.IsUse = false;
        }
    }

    //가구 배치
    private void On_Capendery(ItemData Capendery)
    {
        Transform obj = ObjectRoot.Find(Capendery.ObjectName);

        // First placement: instantiate and name the piece after its object name so later Find
        // calls reuse it instead of creating another.
        if (obj == null)
        {
            GameObject objItem = Singleton<ResourceManager>._Instance.Load<GameObject>("Capendery", Capendery.ObjectName);
            GameObject objItemIns = Instantiate(objItem);
            objItemIns.transform.SetParent(ObjectRoot);
            objItemIns.transform.localScale = Vector3.one;
            objItemIns.name = Capendery.ObjectName;

            //타입별 위치잡기
            switch (Capendery.Type)
            {
                // Types 101 to 107 each have a fixed spot in the room; any other type keeps the
                // position it had after reparenting.
                case 101: objItemIns.transform.localPosition = new Vector3(3.3f, 3.21f, 11.93f); break;
                case 102: objItemIns.transform.localPosition = new Vector3(1.6f, 1.55f, 15.359f); break;
                case 103: objItemIns.transform.localPosition = new Vector3(-1.51f, -1.8f, 12.68f); break;
                case 104: objItemIns.transform.localPosition = new Vector3(-2.2f, -1.8f, 14.622f); break;
                case 105: objItemIns.transform.localPosition = new Vector3(1.31f, -1.8f, 12.98f); break;
                case 106: objItemIns.transform.localPosition = new Vector3(0f, 1.9f, 15.35f); break;
                case 107: objItemIns.transform.localPosition = new Vector3(2.36f, -1.8f, 12.49f); break;
            }

            obj = objItemIns.transform;
        }
        obj.gameObject.SetActive(true);
    }

    //가구 해제
    private void Off_Capendery(ItemData Capendery)
    {
        // Hiding leaves the instance under ObjectRoot for reuse.
        Transform obj = ObjectRoot.Find(Capendery.ObjectName);

        if (obj != null)
        {
            obj.gameObject.SetActive(false);
        }
    }

}
