/*
 * A UI form whose Init runs its setup once, guarded by InitState: it resets the scale and applies
 * resolution scaling.
 */
using UnityEngine;
using UnityBase.UI;
using UnityEngine.UI;

public class FormSceneLoad : FormBase {

    private Image SpriteBK;
    private Image SpriteAnim;

    public override void Init()
    {
        if (!InitState)
        {
            InitState = true;
            transform.localScale = Vector3.one;
            UIManager.SetResolutionUI(GetComponent<RectTransform>());
        }
    }
}
