// UnityBase framework: a panel of the UI that opens and closes on the manager's form stack.
using UnityEngine;

namespace UnityBase.UI
{
    public abstract class FormBase : MonoBehaviour
    {
        protected bool InitState = false;

        public abstract void Init();

        protected void Start()
        {
            Init();
        }

        public virtual void Open()
        {
            gameObject.SetActive(true);
            UIManager._Instance.PushFormStack(this);
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
            UIManager._Instance.RemoveFormStack(this);
        }
    }
}
