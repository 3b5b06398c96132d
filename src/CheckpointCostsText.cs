/*
 * Writes the checkpoint cost into the TextMeshPro text once, taking the first other-cost
 * configuration whose id equals Configuration.checkpointCostName; First throws if none matches.
 */
using TordeRel;
using System.Collections;
using System.Linq;
using TMPro;

public class CheckpointCostsText : InitializationBehaviour
{
   private OtherCostConfiguration checkpointCosts;

   protected override IEnumerable AwakeEx()
   {
      Configuration configuration = null;

      yield return WaitAll
        (
            base.AwakeEx(),
            GetService(ref configuration)
        );

      checkpointCosts = configuration.otherCostConfigurations.First(c => c.id == Configuration.checkpointCostName);
      GetComponent<TextMeshProUGUI>().text = checkpointCosts.cost.ToString();
   }
}
