/*
 * Writes a level's best time of the chosen type into a TextMeshPro label, or "---" when none is
 * stored (-1). It can also color the label to show whether that time beats the best time recorded
 * when the current run started, which it reads from LevelAnalytic's time analytic.
 */
using System.Collections;
using TordeRel;
using TMPro;
using UnityEngine;

public class LevelBestTimeText : InitializationBehaviour
{
	public bool useReachedColorWhenNewHighscore;

	public LevelTargetInfo.BestTimeType bestTimeType;

	public Color newHighscoreNotReachedColor = Color.white;

	public Color newHighscoreReachedColor = Color.green;

	private StringFormatter stringFormatter = new StringFormatter(64);

	private IBinding<LevelTargetInfo> levelInfoBinding;

	private TextMeshProUGUI text;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref levelInfoBinding));
		text = GetComponent<TextMeshProUGUI>();
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// With no level data, the label keeps its previous text and color.
		if (levelInfoBinding.Data == null)
		{
			return;
		}

		long bestTime = levelInfoBinding.Data.GetBestTime(bestTimeType);

		text.text = string.Empty;
		text.text = ((bestTime != -1) ? stringFormatter.GetTimeStringForce0Values(bestTime, 3, true, true, true, false, false, true) : "---");
		if (useReachedColorWhenNewHighscore)
		{
			TimeAnalytic timeAnalytic = LevelAnalytic.timeAnalyticBinding.Data;
			LevelTargetInfo levelInfo = levelInfoBinding.Data;
			switch (bestTimeType)
			{
			case LevelTargetInfo.BestTimeType.Normal:
				// A level with no best time when the run started (-1) counts as a new record for
				// the normal time, once it has a stored value now.
				if (bestTime != -1L && (timeAnalytic.lastStartBestTime == -1 || levelInfo.GetBestTime(LevelTargetInfo.BestTimeType.Normal) < timeAnalytic.lastStartBestTime))
				{
					text.color = newHighscoreReachedColor;
				}
				else
				{
					text.color = newHighscoreNotReachedColor;
				}
				break;
			case LevelTargetInfo.BestTimeType.SpecialTrophy:
				// Applies the same rule as the normal case, but against the special trophy best
				// time recorded at run start. For example, a stored 41200 against a start value of
				// 43000 gives the reached color. A start value of -1 also does, once a time now
				// exists.
				if (bestTime != -1L && (timeAnalytic.lastStartSpecialBestTime == -1 || levelInfo.GetBestTime(LevelTargetInfo.BestTimeType.SpecialTrophy) < timeAnalytic.lastStartSpecialBestTime))
				{
					text.color = newHighscoreReachedColor;
				}
				else
				{
					text.color = newHighscoreNotReachedColor;
				}
				break;
			}
		}
	}
}
