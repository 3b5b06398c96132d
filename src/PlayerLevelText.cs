/*
 * Displays the player's level, as its manager reports it, as text.
 */
using TordeRel;

public class PlayerLevelText : UIText<PlayerLevelManager>
{

    protected override string GetText(PlayerLevelManager service)
    {
        return service.GetPlayerLevel().ToString();
    }
}
