/*
 * Shows the keys count from KeysProfile as text, reusing one string builder that is cleared before
 * each append.
 */
using TordeRel;

public class CurKeysCountText : UIText<KeysProfile>
{
    private GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder(32);
    
   
    protected override string GetText(KeysProfile service)
    {
        this.sb.Length = 0;
        this.sb.Append(service.keys);
        return this.sb.ToString();
    }
}
