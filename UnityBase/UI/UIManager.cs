// UnityBase framework: the scene's UI manager, which keeps the stack of open forms.
using System.Collections.Generic;
using UnityBase.Resource;
using UnityBase.Pattern;
using UnityEngine;

namespace UnityBase.UI
{
    public class UIManager : MonoBehaviour
    {
        /// <summary>The current scene's manager.</summary>
        public static UIManager _Instance;

        /// <summary>Screens are laid out for this width; UI is scaled by Screen.width / BaseWidth.</summary>
        const float BaseWidth = 1080f;

        readonly List<FormBase> formStack = new List<FormBase>();

        protected virtual void Awake()
        {
            _Instance = this;
        }

        public void PushFormStack(FormBase m_form)
        {
            formStack.Remove(m_form);
            formStack.Add(m_form);
        }

        public void RemoveFormStack(FormBase m_form)
        {
            formStack.Remove(m_form);
        }

        /// <summary>Number of open forms.</summary>
        public int GetFormCount()
        {
            return formStack.Count;
        }

        /// <summary>Puts a copy of the loading prefab m_folder/m_name over this UI, m_depth deep, and returns it.</summary>
        public GameObject SetSceneLoading(string m_folder, string m_name, int m_depth)
        {
            GameObject loading = Instantiate(Singleton<ResourceManager>._Instance.Load<GameObject>(m_folder, m_name));
            loading.transform.SetParent(transform, false);
            loading.transform.localPosition = new Vector3(0, 0, m_depth);
            loading.transform.SetAsLastSibling();
            return loading;
        }

        /// <summary>Scales a UI element's size and position from the 1080 pixel wide layout to the screen.</summary>
        public static void SetResolutionUI(RectTransform m_rect)
        {
            m_rect.sizeDelta = GetResoulutionVector2(m_rect.sizeDelta);
            m_rect.anchoredPosition = GetResoulutionVector2(m_rect.anchoredPosition);
        }

        public static Vector2 GetResoulutionVector2(Vector2 m_value)
        {
            return m_value * (Screen.width / BaseWidth);
        }
    }
}
