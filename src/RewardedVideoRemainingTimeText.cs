/*
 * Displays, for one purpose, the cooldown left before the next rewarded video, a video-available
 * message, or a none-available message when the ad provider has no video. Localized strings are
 * reloaded only when the localizer changes. The text is rebuilt on each service change and about
 * once per second from Update, using a reusable string builder.
 */
using System.Collections;
using TordeRel;
using TordeRel.AdProvider;
using TMPro;
using UnityEngine;

public class RewardedVideoRemainingTimeText : InitializationBehaviour
{
    RewardedVideoManager rewardedVideoManager;
    Localizer localizer;

    TextMeshProUGUI text;
    public RewardedVideoManager.PlayVideoFor playVideoFor;

    string remainingTimeText;
    string noneAvailableText;
    string videoAvailableText;

    readonly GarbageFreeStringBuilder garbageFreeStringBuilder = new GarbageFreeStringBuilder(128);
    
    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(ref rewardedVideoManager),
            GetService(ref localizer)
        );

        text = GetComponent<TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (HasChanged(localizer))
        {
            UpdateLocalization();
        }
        SetText();
    }

    void UpdateLocalization()
    {
        remainingTimeText = localizer.Text("LC_RewardedVideoRemainingTime");
        noneAvailableText = localizer.Text("LC_RewardedVideoNoneAvailable");
        videoAvailableText = localizer.Text("LC_RewardedVideoAvailable");
    }

    void Update()
    {
        // True when a whole-second boundary falls within the next frame; for example, time 4.95
        // with deltaTime 0.1 gives ceilings 6 and 5, so the text refreshes roughly once per
        // second.
        if (Mathf.CeilToInt(Time.time + Time.deltaTime) > Mathf.CeilToInt(Time.time))
        {
            SetText();
        }
    }

    void SetText()
    {
        // Resetting the reused builder makes each call start from empty text.
        garbageFreeStringBuilder.Length = 0;
        if (AdProvider.isRewaredVideoAvailable)
        {
            var remainingTime = rewardedVideoManager.GetTimeTillNextRewardedVideo(playVideoFor);
            // GetTimeTillNextRewardedVideo never returns a negative value, so these two branches
            // cover every case; the remaining seconds are passed on in milliseconds.
            if (remainingTime > 0)
            {
                garbageFreeStringBuilder.Append(remainingTimeText);
                garbageFreeStringBuilder.Append("\n");
                garbageFreeStringBuilder.Append(StringFormatFunctions.getTimeStringForce0Values(remainingTime * 1000f, 2, false, true, true, false, false, true));
            }
            else if (remainingTime == 0)
            {
                garbageFreeStringBuilder.Append(videoAvailableText);
            }
        }
        else
        {
            garbageFreeStringBuilder.Append(noneAvailableText);
            garbageFreeStringBuilder.Append("\n");
        }
        text.text = string.Empty;
        text.text = garbageFreeStringBuilder.ToString();
    }
}
