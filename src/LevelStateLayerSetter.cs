/*
 * Applies configured layer states whenever the level state changes. Each mapping pairs a level
 * state with a list of layer/state pairs, and every mapping that matches the current state pushes
 * its pairs into the layer manager. Both services are gathered in AwakeEx first.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class LevelStateLayerSetter : InitializationBehaviour
{
    public List<LayerManagerLevelStateMapping> stateMapping;
    private LayerManager layerManager;
    private LevelStateManager levelStateManager;
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll( base.AwakeEx(), GetService<LayerManager>(ref layerManager), GetService<LevelStateManager>(ref levelStateManager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(levelStateManager))
        { 
            // Several mappings may share one level state; all are applied in list order, so a
            // later pair for the same layer wins.
            stateMapping.FindAll(x => x.levelState == levelStateManager.State).ForEach(x =>
                {
                    x.layers.ForEach(y => layerManager.Set(y.layer, y.state));
                });
        }
    }
}
[System.Serializable]
public class LayerManagerLevelStateMapping
{
    public LevelStateManager.LevelState levelState;
    public List<LayerState> layers;
}
