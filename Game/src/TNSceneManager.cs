/*
 * Shows a loading overlay through the UI manager when one exists and keeps it in SceneLoading. It
 * then starts an asynchronous load of the scene whose name equals the enum member's name.
 */
using UnityEngine;
using UnityBase.Pattern;
using UnityEngine.SceneManagement;
using UnityBase.Resource;
using UIManager = UnityBase.UI.UIManager;

public class TNSceneManager : Singleton<TNSceneManager>
{
    public GameObject SceneLoading;
    public void LoadScene(SceneName sceneName)
    {
        if (UIManager._Instance != null)
        {
            SceneLoading = UIManager._Instance.SetSceneLoading("UI", "ClosedLoading",-50);
        }

        SceneManager.LoadSceneAsync(sceneName.ToString());
    }

    
}
