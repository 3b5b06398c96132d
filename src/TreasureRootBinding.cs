using TordeRel;
using UnityEngine;

/// <summary>
/// Root binding for <see cref="Treasure"/>.
/// </summary>
public class TreasureRootBinding : RootBinding<Treasure>
{

}
