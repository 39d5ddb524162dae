/*
 * Controls the pet: shows the model for the user's pet type and drives its animator, blinking face
 * textures and costume items. Init subscribes to the user data refresh event and calls Refresh.
 * The refresh handler hides every child, finds or instantiates the pet prefab named by type, and
 * resets its transform. It then reapplies the condition, textures and costumes. Wearing a costume
 * switches off a worn item of the same type first, then activates the new item under the model's
 * type root, instantiating it on first use.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityBase.Pattern;
using UnityBase.Resource;
using UnityEngine.EventSystems;
using UnityBase.UI;

/// <summary>
/// pet
/// </summary>
public class PetControll : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awoken PetControll is the one returned.
    /// </summary>
    private static PetControll Instance;

    private PetModel Model;

    private CatEyeAnimation EyesAnim;

    private bool InitState;

    public static PetControll _Instance
    {
        get { return Instance; }
    }

    // Use this for initialization
    public void Awake()
    {
        Instance = this;
    }

    public void Start()
    {
        Init();
    }

    private void Init()
    {
        if (!InitState)
        {
            InitState = true;

            EyesAnim = GetComponent<CatEyeAnimation>();

            //펫 갱신시 펫 교체
            Singleton<GlobalData>._Instance.userdata.On_RefreshData += userdata_On_RefreshData;
            // Model is assigned only in the refresh handler, so PlayAnimation, IsPlayAnimation and
            // the costume methods depend on a refresh having run first.
            Singleton<GlobalData>._Instance.userdata.Refresh();
        }
    }

    #region 애니메이션 관련
    //에니메션 플레이
    public void PlayAnimation(string AnimName)
    {
        Model.Anim.Play(AnimName);
    }

    //에니메션 중인지 체크
    public bool IsPlayAnimation(string AnimName = "")
    {
        // A null or empty name falls back to the parameterless overload, which overload resolution
        // prefers, so this does not recurse.
        if (string.IsNullOrEmpty(AnimName))
        {
            return IsPlayAnimation();
        }

        // True only when the layer-0 state has that name and is still playing.
        return Model.Anim.GetCurrentAnimatorStateInfo(0).IsName(AnimName) && IsPlayAnimation();
    }

    //에니메션 중인지 체크
    public bool IsPlayAnimation()
    {
        AnimatorStateInfo animState = Model.Anim.GetCurrentAnimatorStateInfo(0);

        // Looping states always count as playing; a one-shot state counts until its normalized
        // time reaches 1, one full play.
        if (animState.loop) return true;
        else if (animState.normalizedTime < 1f) return true;

        return false;
    }
    #endregion

    //펫모델
    private string GetFaceString(int m_PetType, int Index)
    {
        // Example: pet type 2, index 1 gives "cat2Face1".
        return string.Format("cat{0}Face{1}", m_PetType, Index);
    }

    private string GetPetName(int m_PetType)
    {
        return string.Format("cat{0}", m_PetType);
    }

    private string GetBodyName(int m_PetType)
    {
        return String.Format("cat{0}Body", m_PetType);
    }

    //펫 모델 텍스쳐 - 눈깜박임
    private void SetCatTexture(int m_PetType)
    {
        Model.LoadTexture(m_PetType);

        if (EyesAnim != null)
        {
            EyesAnim.TexTureList.Clear();

            // Loads face textures 0, 1 and 2 in the index order the blink coroutine uses.
            for (int i = 0; i < 3; i++)
            {
                EyesAnim.TexTureList.Add(Singleton<ResourceManager>._Instance.Load<Texture>("Pet", GetFaceString(m_PetType, i)));
            }
            // Hands over the head renderer before enabling the blink component, so the coroutine
            // has a face to change.
            EyesAnim.SetFace((Model.Head.GetComponent<MeshRenderer>()));
            EyesAnim.enabled = true;
        }
    }

    //코스튬 설정
    public void SetCatCostume()
    {
        // Reapplies each pet item's saved IsUse so a newly shown model carries the right costumes.
        List<UserItemData> _ItemData = Singleton<GlobalData>._Instance.GetUserPetItem();

        for (int i = 0; i < _ItemData.Count; i++)
        {
            ItemData Costume = Singleton<GlobalData>._Instance.LD_ItemData.GetItemData(_ItemData[i].BaseID);

            if (_ItemData[i].IsUse)
                On_Costume(Costume);
            else
                Off_Costume(Costume);
        }
    }

    #region event
    /// <summary>
    /// 펫 데이터 갱신
    /// </summary>
    /// <param name="data"></param>
    private void userdata_On_RefreshData(UserData data)
    {
        //펫 오브젝트 전부 끈다
        int ChildCount = transform.childCount;
        // Hides every child first so only the current pet type ends up visible; earlier models
        // stay as inactive children and are reused by name.
        for (int i = 0; i < ChildCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        Transform Pet = transform.Find(GetPetName(data.PetType));
        // First time this type is shown: load and instantiate the prefab and name it, so the Find
        // above reuses it next time.
        if (Pet == null)
        {
            GameObject objpet = Singleton<ResourceManager>._Instance.Load<GameObject>("Pet", GetPetName(data.PetType));
            GameObject objpetIns = Instantiate(objpet);
            Pet = objpetIns.transform;
            Pet.name = GetPetName(data.PetType);
        }

        // Resets the local transform so the model sits at this object's origin at unit scale,
        // whatever the prefab held.
        Pet.transform.SetParent(transform);
        Pet.transform.localScale = Vector3.one;
        Pet.transform.localPosition = Vector3.zero;
        Pet.transform.localRotation = Quaternion.Euler(Vector3.zero);
        Pet.gameObject.SetActive(true);

        Model = Pet.GetComponent<PetModel>();
        // Passes the user's condition to the animator's "Condition" integer.
        Model.Anim.SetInteger("Condition", data.Condition);

        SetCatTexture(data.PetType);
        SetCatCostume();

        //에니메이션 변경
        if (NaviManager._Instance != null)
        {
            // Only plays "move" when a NaviManager instance exists.
            PlayAnimation("move");
        }
    }


    /// <summary>
    ///펫 코스튬 착용
    /// </summary>
    /// <param name="CostumeData"></param>
    public void On_Change_PetCostume(UserItemData CostumeData)
    {
        ItemData Costume = Singleton<GlobalData>._Instance.LD_ItemData.GetItemData(CostumeData.BaseID);

        // Toggle: a worn item is taken off; otherwise a worn item of the same type is taken off
        // first, then this one is worn.
        if (CostumeData.IsUse)
        {
            Off_Costume(Costume);
            CostumeData.IsUse = false;
        }
        else
        {
            //OffType
            Off_Costume_Type(Costume);

            On_Costume(Costume);
            CostumeData.IsUse = true;
        }
    }

    //오브젝트 위치에 따라 
    private void Off_Costume_Type(ItemData Costume)
    {
        //생성된 아이템 제거
        UserItemData Data = Singleton<GlobalData>._Instance.userItemData.Find(m => m.Type == Costume.Type && m.IsUse == true);
        // Find returns the first worn item of the same type, or null when none is worn; that item
        // is hidden and marked unworn.
        if (Data != null)
        {
            ItemData data_Costume = Singleton<GlobalData>._Instance.LD_ItemData.GetItemData(Data.BaseID);
            Off_Costume(data_Costume);

            //착용 처리 끈다
            Data.IsUse = false;
        }
    }

    //코스튬을 착용
    private void On_Costume(ItemData Costume)
    {
        // Reuses an existing child under the type root, or instantiates the costume prefab there
        // on first wear and resets its local transform.
        Transform obj = GetCostumeRoot(Costume).Find(Costume.ObjectName);

        if (obj == null)
        {
            GameObject objItem = Singleton<ResourceManager>._Instance.Load<GameObject>("Costume", Costume.ObjectName);
            GameObject objItemIns = Instantiate(objItem);
            objItemIns.transform.SetParent(GetCostumeRoot(Costume));
            objItemIns.transform.localPosition = Vector3.zero;
            objItemIns.transform.localScale = Vector3.one;
            objItemIns.transform.localRotation = Quaternion.Euler(Vector3.zero);
            objItemIns.name = Costume.ObjectName;

            obj = objItemIns.transform;
        }
        obj.gameObject.SetActive(true);
    }

    //코스튬을 해제
    private void Off_Costume(ItemData Costume)
    {
        Transform obj = GetCostumeRoot(Costume).Find(Costume.ObjectName);

        if (obj != null)
        {
            obj.gameObject.SetActive(false);
        }
    }

    //코스튬 착용 root
    private Transform GetCostumeRoot(ItemData Costume)
    {
        // Type 1 hangs on the model's Bast root and type 2 on its Cap root.
        switch (Costume.Type)
        {
            case 1: return Model.Bast;
            case 2: return Model.Cap;
        }

        return null;
    }

    //터치시 에니메션 플레이
    public void OnMouseDown()
    {
        // Touching the pet's collider plays "action".
        if (Model.Anim != null)
        {
            Model.Anim.Play("action");
        }
    }

    #endregion

    private void OnDestroy()
    {
        // Unsubscribes so the user data no longer calls into this destroyed controller.
        Singleton<GlobalData>._Instance.userdata.On_RefreshData -= userdata_On_RefreshData;
    }
}
