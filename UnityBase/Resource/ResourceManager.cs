// UnityBase framework: loads assets by folder and name.
using UnityBase.Pattern;
using UnityEngine;

namespace UnityBase.Resource
{
    public class ResourceManager : Singleton<ResourceManager>
    {
        /// <summary>The asset at Resources path "m_folder/m_name".</summary>
        public T Load<T>(string m_folder, string m_name) where T : Object
        {
            return Resources.Load<T>(m_folder + "/" + m_name);
        }
    }
}
