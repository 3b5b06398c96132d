/*
 * Shows the premium price of one key purchase, taken from the configuration's buyKeysCosts.
 */
using UnityEngine;

using UnityEngine.UI;

using TordeRel;

 

public class BuyKeysCostsText : UIText<Configuration>

{

    GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder (16);

    

    protected override string GetText (Configuration service)

    {

        // Empties the reused builder so earlier text is not kept; a cost of 20 gives "20".
        sb.Length = 0;

        sb.Append (service.buyKeysCosts);

        return sb.ToString ();

    }

}
