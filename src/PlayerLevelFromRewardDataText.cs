/*
 * Shows the first entry of the bound reward's additionalData as text, or an empty string when no
 * reward is bound or that list is empty.
 */
using UnityEngine;

using UnityEngine.UI;

using TordeRel;

 

public class PlayerLevelFromRewardDataText : UIText <IBinding<Reward>>

{

    GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder (16);

 

    protected override string GetText (IBinding<Reward> service)

    {

        sb.Length = 0;

        // Both guards are needed before indexing [0]: a null reward and an empty list each leave
        // the builder empty.
        if (service.Data != null && service.Data.additionalData.Count > 0)

        {

            sb.Append (service.Data.additionalData [0].ToString ());

        }

 

        return sb.ToString ();

    }

}
