/*
 * Pairs a kind of death with the prefab spawned when it happens.
 */
using System;
using UnityEngine;

[Serializable]
public class DeathEffect {
    public CharacterDeathInformation.TypeOfDeath typeOfDeath;

    public GameObject prefab;
}
