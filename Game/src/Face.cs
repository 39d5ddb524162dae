/*
 * Wraps Facebook SDK setup, link sharing and login in a singleton. Construction starts SDK
 * initialization, and the init callback activates the app only when initialization succeeded.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityBase.Pattern;
using UnityEngine;

public class Face : Singleton<Face>
{
    public Face()
    {
        Debug.Log("dkdkdk");
        FB.Init(OnInitComplete);
        
    }
    void OnInitComplete()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
    }

    public void Share()
    {
        Debug.Log("dkdkdk2");
        if (!FB.IsInitialized)
        {
            // When the SDK is not initialized yet, it is initialized first and the link is shared
            // once that has finished.
            FB.Init(() =>
            {
                OnInitComplete();
                if (FB.IsInitialized)
                {
                    // The retry runs only if the second init succeeded, so a failed init ends here
                    // instead of looping.
                    Share();
                }
            });
        }
        else
        {
            FB.ShareLink(new System.Uri("https://play.google.com/store/apps/details?id=com.dratetix.mirobex.catcrush"),
        "Title",
        "des",
        new System.Uri("https://play.google.com/store/apps/details?id=com.dratetix.mirobex.catcrush")
        );
        }

    }

    void FBlogin()
    {
        List<string> permissions = new List<string>();
        permissions.Add("email");
        permissions.Add("public_profile");
        permissions.Add("user_friends");
        permissions.Add("user_photos");
        permissions.Add("publish_actions");

        // The null callback means the login result is not handled here; every listed permission
        // goes out in one read-permission request.
        FB.LogInWithReadPermissions(permissions, null);
    }

}
