// Stand-in for the plug-in that opens the app's page in the platform's store for a review: this
// platform has no store, so it is Unsupported and a review request is only logged.
using UnityEngine;

public class AppStoreLink : SingletonMonoBehaviour<AppStoreLink>
{
    public enum Platform { Unsupported, GooglePlay, AppStore }

    public Platform platform = Platform.Unsupported;

    public static bool DoesInstanceExist()
    {
        return Instance != null;
    }

    public static void ReviewApp()
    {
        Debug.Log("AppStoreLink: no store to review the app in");
    }
}
