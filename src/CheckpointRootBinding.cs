/*
 * Specializes RootBinding for EnergyBarrier data, adding no members of its own.
 */
using TordeRel;

public class CheckpointRootBinding : RootBinding<EnergyBarrier> { 
}
