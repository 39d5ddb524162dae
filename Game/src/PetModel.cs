/*
 * Puts face and body textures on a pet model, using resource names built from a pet index and
 * loaded from the "Pet" group. The head gets the face texture. Every BodyList object gets the body
 * texture on whichever MeshRenderer or SkinnedMeshRenderer it has. The two-argument overload
 * clears the textures instead when shadow is asked for.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityBase.Pattern;
using UnityBase.Resource;

/// <summary>
/// 아이템을 장착해서 표시해줄수 있는 클래스.
/// 리소스 3종류(고객의 펫, 펫 장난감(동적), 펫 악세사리(동적)) 을 불러와서
/// 런타임시 합처서 표시하도록 되어 있음.
/// </summary>
public class PetModel : MonoBehaviour
{
    /// <summary>
    /// Must have a MeshRenderer, otherwise setting its texture throws.
    /// </summary>
    [SerializeField]
    public GameObject Head;
    [SerializeField]
    public Transform Cap;
    [SerializeField]
    public Transform Bast;
    [SerializeField]
    public List<GameObject> BodyList = new List<GameObject>();
    [SerializeField]
    public Animator Anim;
    private bool TextureLoadState = false;

    /// <summary>
    /// 텍스쳐 입혀서 로딩
    /// </summary>
    /// <param name="m_Index"></param>
    public void LoadTexture(int m_Index)
    {
        // Index 3, for example, loads "cat3Face0" and "cat3Body".
        var textureFace = Singleton<ResourceManager>._Instance.Load<Texture>("Pet",GetFaceString(m_Index, 0));
        var textureBody = Singleton<ResourceManager>._Instance.Load<Texture>("Pet", GetBodyName(m_Index));

        MeshRenderer head = Head.GetComponent<MeshRenderer>();
        // Reading .material gives this renderer its own material copy, so other objects that share
        // the material keep their texture.
        head.material.mainTexture = textureFace;

        for (int i = 0; i < BodyList.Count; i++)
        {
            MeshRenderer bodyRenderer = BodyList[i].GetComponent<MeshRenderer>();
            if (bodyRenderer != null)
            {
                bodyRenderer.material.mainTexture = textureBody;
            }
            SkinnedMeshRenderer skinnedRenderer = BodyList[i].GetComponent<SkinnedMeshRenderer>();
            if (skinnedRenderer != null)
            {
                skinnedRenderer.material.mainTexture = textureBody;
            }
        }
    }

    /// <summary>
    /// 텍스쳐 입혀서 로딩 (그림자 상태면 텍스쳐 제거)
    /// </summary>
    /// <param name="m_Index"></param>
    /// <param name="m_shadow"></param>
    public void LoadTexture(int m_Index, bool m_shadow)
    {
        // Both textures are loaded even in shadow mode. In that mode each renderer's main texture
        // is set to null, which leaves only the material's own look.
        var textureFace = Singleton<ResourceManager>._Instance.Load<Texture>("Pet", GetFaceString(m_Index, 0));
        var textureBody = Singleton<ResourceManager>._Instance.Load<Texture>("Pet", GetBodyName(m_Index));

        MeshRenderer head = Head.GetComponent<MeshRenderer>();
        head.material.mainTexture = (!m_shadow ? textureFace : null);

        for (int i = 0; i < BodyList.Count; i++)
        {
            MeshRenderer bodyRenderer = BodyList[i].GetComponent<MeshRenderer>();
            if (bodyRenderer != null)
            {
                bodyRenderer.material.mainTexture = (!m_shadow ? textureBody : null);
            }
            SkinnedMeshRenderer skinnedRenderer = BodyList[i].GetComponent<SkinnedMeshRenderer>();
            if (skinnedRenderer != null)
            {
                skinnedRenderer.material.mainTexture = (!m_shadow ? textureBody : null);
            }
        }
    }

    #region TEXTURE STRING

    /// <summary>
    /// Both callers pass 0 as Index, so only the first face variant is used.
    /// </summary>
    private string GetFaceString(int m_PetType, int Index)
    {
        return string.Format("cat{0}Face{1}", m_PetType, Index);
    }

    private string GetPetName(int m_PetType)
    {
        return string.Format("cat{0}", m_PetType);
    }

    private string GetBodyName(int m_PetType)
    {
        return string.Format("cat{0}Body", m_PetType);
    }

    #endregion
}
