/*
 * Makes a new TravelAnalytic available through this root binding after the base awake completes.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class TravelAnalyticRootBinding : RootBinding<TravelAnalytic>
{
    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        SetImmediate(new TravelAnalytic());
    }
}
