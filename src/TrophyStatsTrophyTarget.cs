/*
 * Serializable pairing of a trophy stats object with a trophy type.
 */
using UnityEngine;
using System;
using TordeRel;

[Serializable]
public class TrophyStatsTrophyTarget
{
    public GameObject trophyStatsObject;
    public ATrophy.TrophyType type;
}
