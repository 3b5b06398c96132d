/*
 * Builds the label for how many keys one purchase gives, as the configured amount with a plus sign
 * in front.
 */
using UnityEngine;

using UnityEngine.UI;

using TordeRel;

 

public class BuyKeysAmountText : UIText<Configuration>

{

    GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder (16);

    

    protected override string GetText (Configuration service)

    {

        // The builder is reused between calls, so it is emptied first; with buyKeysAmount 5 the
        // text is "+5".
        sb.Length = 0;

        sb.Append ("+");

        sb.Append (service.buyKeysAmount);

        return sb.ToString ();

    }

}
