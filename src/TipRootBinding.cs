/*
 * A RootBinding specialised for SerializedTip, adding no members.
 */
using UnityEngine;
using TordeRel;

public class TipRootBinding : RootBinding<SerializedTip> {
}
