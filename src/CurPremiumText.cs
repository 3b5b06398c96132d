/*
 * Shows the premium1 value of the PremiumProfile service in the TextMeshProUGUI on this object.
 * AwakeEx waits for the service before it fetches the text component, and the text is rewritten
 * each time HasChanged reports a change to that profile.
 */
using TordeRel;
using System.Collections;
using TMPro;
using UnityEngine;

public class CurPremiumText : InitializationBehaviour
{
    PremiumProfile coinProfile;

    TextMeshProUGUI text;
    StringFormatter stringFormatter=new StringFormatter(64);

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out coinProfile));
        text=GetComponent<TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if(HasChanged(coinProfile))
        {
            text.text=string.Empty;
            text.text=stringFormatter.GetValueString(coinProfile.premium1, 0, 0);
        }
    }
}
