// Stand-in for Unity's UnityEngine.SceneManagement: scenes are built by the host's registered builders.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of this frame: destroys the roots not kept on load, builds the scene, wakes it.</summary>
        public static void LoadSceneAsync(string sceneName)
        {
            if (!Runtime.s_Scenes.ContainsKey(sceneName))
            {
                throw new System.ArgumentException("Scene '" + sceneName + "' is not registered");
            }
            Runtime.s_PendingScene = sceneName;
        }
    }
}
