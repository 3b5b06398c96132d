/*
 * Exposes the kind of death set on this component through the IDeath interface.
 */
using TordeRel;
using UnityEngine;

public class Death : InitializationBehaviour, IDeath {
    public CharacterDeathInformation.TypeOfDeath typeOfDeath;

    public CharacterDeathInformation.TypeOfDeath getTypeOfDeath() {
        return this.typeOfDeath;
    }
}
