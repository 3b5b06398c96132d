/*
 * Localizes its text, then has the bound treasure fill wildcards such as {amount}; the binding is
 * fetched during the awake step.
 */
using UnityEngine;
using TordeRel;
using System.Collections;

public class TreasureInfoText : LocalizedText {
	IBinding<Treasure> treasureBinding;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(), GetService(out treasureBinding));
	}

	protected override string PostProcess(string localizedText) 
	{
		return treasureBinding.Data.ReplaceInfoWildcards(base.PostProcess(localizedText));
	}
}
