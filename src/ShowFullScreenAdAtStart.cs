/*
 * Waits for the ad provider to initialize and then shows either a promotion or a fullscreen ad at
 * the configured location.
 */
using TordeRel;
using TordeRel.AdProvider;
using System.Collections;
using UnityEngine;

public class ShowFullScreenAdAtStart : InitializationBehaviour
{
    public AdLocation location;

    public bool isPromo;

    public bool onlyInFreeVersion;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        int retries = 0;
        // Polls every 0.1 seconds. Because the post-increment compares the old value, the loop
        // gives up on the 101st wait, after about 10.1 seconds.
        while (!AdProvider.isInitialized)
        {
            yield return new WaitForSeconds(0.1f);
            if (retries++ >= 100)
            {
                Debug.LogWarning("Can not show FullscreenAd at Start because AdProvider is not initialized");
                yield break;
            }
        }

        // When onlyInFreeVersion is set, this component shows no ad at all.
        if (!onlyInFreeVersion)
        {
            Debug.Log("ShowFullScreenAdAtStart: " + location);
            if (isPromo)
            {
                AdProvider.ShowPromotion(location);
            }
            else
            {
                AdProvider.ShowFullscreenAd(location);
            }
        }
    }
}
