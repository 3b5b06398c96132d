/*
 * Fills a TextMeshPro label with one field of the bound target info, chosen in the inspector. On
 * each service change the localizer is handled first, so a title written in the same call already
 * uses the refreshed level-name template. A changed binding with null data leaves the label as it
 * was.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using TMPro;
using UnityEngine;

public class LevelInfoSetter : InitializationBehaviour
{
    public enum TargetInfoToSet { ID, TARGETINFO, NAME, TITLE, }

    public TargetInfoToSet toSet = TargetInfoToSet.TITLE;

    private IBinding<TargetInfo> binding;
    private Localizer localizer;
    private TextMeshProUGUI text;
    private string levelNameTemplate;

    protected override IEnumerable AwakeEx()
    {
        text = GetComponent<TextMeshProUGUI>();
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref binding),
            GetService(ref localizer));
    }
    protected override void OnServiceChanged()
    {
        if (HasChanged(localizer))
        {
            levelNameTemplate = localizer.Text("LC_LevelName");
        }
        if (HasChanged(binding) && binding.Data != null)
        {
            switch (toSet)
            {
                case TargetInfoToSet.ID:
                    text.text = binding.Data.assignedIdAtMap.ToString();
                    break;
                case TargetInfoToSet.TARGETINFO:
                    text.text = binding.Data.targetInfo;
                    break;
                case TargetInfoToSet.NAME:
                    text.text = binding.Data.name;
                    break;
                case TargetInfoToSet.TITLE:
                    // Only level targets get a title: "{number}" in the template becomes the level
                    // index, so "Level {number}" with index 3 gives "Level 3". Other target types
                    // keep the old text.
                    if (binding.Data is LevelTargetInfo)
                    {
                        text.text = levelNameTemplate.Replace("{number}", ((LevelTargetInfo)binding.Data).index.ToString());
                    }
                    break;
            }
        }
    }
}
