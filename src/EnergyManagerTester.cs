/*
 * Declares a component that adds nothing to its InitializationBehaviour base.
 */
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class EnergyManagerTester : InitializationBehaviour
{
}
