/*
 * Holds the kind of death, the position and a normal vector for a character's death; the
 * constructor sets all three, and each property stays writable.
 */
using UnityEngine;
using TordeRel;

public class CharacterDeathInformation
{

	public CharacterDeathInformation (TypeOfDeath deathType, Vector2 deathPosition, Vector2 deathNormal)
	{
		this.deathType = deathType;
		this.deathPosition = deathPosition;
		this.deathNormal = deathNormal;
	}

	public enum TypeOfDeath
	{
		Default,
		Buzzsaw,
		Lazor,
		Squashed
	}

	public
	TypeOfDeath deathType {
		get;
		set;
	}

	public
	Vector2 deathPosition {
		get;
		set;
	}

	public
	Vector2 deathNormal {
		get;
		set;
	}

}
