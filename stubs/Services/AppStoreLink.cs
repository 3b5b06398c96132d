// Stand-in for the plug-in that opens the app's page in the platform's store for a review (see
// README): there is no store here, so the review page that would open is only logged. The
// platform is the one the scene sets.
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
        Debug.Log("AppStoreLink: review page of " + Instance.platform);
    }
}
