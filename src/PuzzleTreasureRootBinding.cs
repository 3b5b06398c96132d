/*
 * Binds a PuzzleTreasure root and, besides the base change checks, marks itself changed whenever
 * the PuzzleManager service it waited for changes.
 */
using TordeRel;

public class PuzzleTreasureRootBinding : RootBinding<PuzzleTreasure>
{
	private PuzzleManager puzzleManager;
			
	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return TordeRel.InitializationBehaviour.WaitAll( 
								base.AwakeEx(),
								this.GetService(out puzzleManager) );
	}	

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		
		if( HasChanged( puzzleManager ) )
		{
			SetChanged();
		}
	}
	
}
