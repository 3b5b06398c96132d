/*
 * Pairs one level state with a time scale and a frame rate.
 */
using System;
using UnityEngine;
using TordeRel;

[Serializable]
public class LevelStateProperty
{
    public LevelStateManager.LevelState levelState;
    public float timeScale;
    public int framesPerSecond;
}
