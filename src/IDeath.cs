/// <summary>
/// Something that kills the character, and how.
/// </summary>
public interface IDeath
{
	CharacterDeathInformation.TypeOfDeath getTypeOfDeath();
}
