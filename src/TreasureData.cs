/*
 * Defines the treasure kinds and how each measures progress: puzzle treasures count found tiles in
 * the puzzle profile, while crown and trophy treasures compare collected trophy counts against
 * amount. Unlock confirmation and reward collection are stored through the treasure manager. Each
 * subclass's Initialize subscribes to its progress source's Changed event and forwards every
 * change to itself and the manager, so bound UI refreshes; DeInitialize removes that subscription.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TordeRel;
using System.Linq;

/// <summary>
/// Base for all treasures; subclasses supply type, unlock and completion rules, and each state
/// change here ends in SetChanged so dependents update.
/// </summary>
[Serializable]
public abstract class Treasure : DependencyObject
{
	public enum TreasureType 
	{
		Puzzle,
		Crown,
		Trophy,
		PlayerLevel
	}

	public enum TreasureState 
	{
		Locked,
		Unlocked,
		CompleteAndUncollected,
		CompleteAndCollected
	}

	/// <summary>
	/// Lookup key for TreasureManager.GetTreasure, which returns the first treasure with a matching
	/// id.
	/// </summary>
	public int treasureId;
	public bool rewardTeasered;
	public string rewardId = "<ENTER_REWARD_ID>";
	Reward _reward;
	/// <summary>
	/// Built from rewardId on first read and cached, so changing rewardId afterwards doesn't change
	/// the returned Reward.
	/// </summary>
	public Reward reward 
	{
		get 
		{
			if( _reward == null )
			{
				_reward = new Reward(rewardId);
			}
			return _reward;
		}
	}


	protected Treasure() 
	{
	}

	public TreasureType treasureType 
	{
		get { return GetTreasureType(); }
	}	

	protected abstract TreasureType GetTreasureType( );


	/// <summary>
	/// Stored in the treasure profile via the manager, not in this object; setting it also raises
	/// SetChanged.
	/// </summary>
	public bool unlockConfirmed 
	{
		get { return TreasureManager.instance.IsUnlockConfirmed(this); }
		set 
		{
			TreasureManager.instance.SetUnlockConfirmed(this, value);
			SetChanged( );
		}
	}

	public abstract bool IsUnlocked( );
	public abstract bool IsComplete( );
	public abstract int GetCompletionPercent();
	public abstract string ReplaceInfoWildcards(string text);
	public abstract string GetCompletionText( );

	public bool IsRewardCollected( ) 
	{
		return TreasureManager.instance.IsRewardCollected(this);
	}

	/// <summary>
	/// Only a complete treasure pays out: the collected flag is saved first, then the reward is
	/// granted; an incomplete one just logs and changes nothing.
	/// </summary>
	public void CollectReward(GameTracker.ResourceLocation resourceLocation) 
	{
		if( IsComplete() ) 
		{
			TreasureManager.instance.SetRewardCollected (this);

			reward.Collect (RewardManager.RewardContainerType.Puzzle, resourceLocation);
			
			SetChanged( );
		}
		else {
			Debug.Log("Treasure not complete");
		}
	}

	/// <summary>
	/// Clears only the collected flag in the profile and notifies listeners.
	/// </summary>
	public void UnCollectReward() 
	{
		TreasureManager.instance.SetRewardNotCollected(this);
		
		SetChanged( );
	}

	/// <summary>
	/// Called by TreasureManager for each treasure during its awake and destroy steps respectively.
	/// </summary>
	public abstract void Initialize ();
	public abstract void DeInitialize ();
	
}

[Serializable]
public class PuzzleTreasure : Treasure
{
	public int puzzleId = -1;
	public enum PuzzleSize 
	{
		_1x1,
		_2x1,
		_2x2,
		_3x2
	};
	public PuzzleSize size;
	public PuzzleTileInfo[] tiles;
	public Sprite puzzleSprite;

	public PuzzleTreasure() 	
	{
		puzzleId = -1;
		size = PuzzleSize._1x1;
		tiles = new PuzzleTileInfo[0];
	}

	/// <summary>
	/// Grid width comes from size, e.g. _3x2 gives 3 columns and 2 rows; an unknown size gives 0 in
	/// both, so the cheat grid draws no rows.
	/// </summary>
	public int columns 
	{
		get { 
			switch (size) {
			case PuzzleSize._1x1:
				return 1;
			case PuzzleSize._2x1:
				return 2;
			case PuzzleSize._2x2:
				return 2;
			case PuzzleSize._3x2:
				return 3;
			default:
				return 0;
			}
		}
	}
	public int rows 
	{
		get { 
			switch (size) {
			case PuzzleSize._1x1:
				return 1;
			case PuzzleSize._2x1:
				return 1;
			case PuzzleSize._2x2:
				return 2;
			case PuzzleSize._3x2:
				return 2;
			default:
				return 0;
			}
		}
	}

	protected override TreasureType GetTreasureType() {
		return TreasureType.Puzzle;
	}

	public override bool IsUnlocked() 
	{
		return PuzzleProfile.instance.IsPuzzleUnlocked(this);
	}

	public override bool IsComplete() 
	{
		return PuzzleProfile.instance.IsPuzzleComplete(this);
	}

	public override int GetCompletionPercent() 
	{
		// An empty tiles array counts as fully done, as the count treasures return 100 for amount 0.
		if( tiles.Length == 0 ) 
		{
			return 100;
		}
		// Example: 2 of 6 tiles found gives 2/6*100 = 33.3, rounded to 33.
		return Mathf.RoundToInt( (float) GetFoundTilesCount() / (float) tiles.Length * 100f );
	}

	/// <summary>
	/// True when at least one hinted tile still has its hint locked; tiles without hints never
	/// count.
	/// </summary>
	public bool LockedHintsAvailable() 
	{
		for( int i = 0; i < tiles.Length; i++ ) 
		{
			if( tiles[i].hasHint && !IsTileHintUnlocked(i) )
				return true;
		}
		return false;
	}

	public void UnlockRandomHint() 
	{
		var lockedHintTiles = new List<int>();
		for( int i = 0; i < tiles.Length; i++ ) 
		{
			if( tiles[i].hasHint && !IsTileHintUnlocked(i) ) 
			{
				lockedHintTiles.Add(i);
			}
		}
		// Range's int upper bound is exclusive, so every locked index can be chosen; the list must
		// not be empty, so check LockedHintsAvailable first.
		UnlockTileHint(lockedHintTiles[UnityEngine.Random.Range(0, lockedHintTiles.Count)]);
		SetChanged();
	}

	public void SetPuzzleTileFound( int tileId ) 
	{
		// Ids past the last tile log an error and leave all state untouched.
		if( tileId > tiles.Length - 1 ) 
		{
			Debug.LogError("tile not found!");
			return;
		}

		// The profile is written only when the found state actually differs.
		if( !IsPuzzleTileFound(tileId ) )
		{
			PuzzleProfile.instance.setPuzzleTileFound(this, tileId);
		}

		// Finding a hinted tile also reveals its hint, and marking it not found below locks the
		// hint again.
		if( IsTileHintAvailable(tileId) ) 
		{
			UnlockTileHint( tileId );
		}

		SetChanged();
	}

	public void SetPuzzleTileNotFound(int tileId) 
	{
		if( tileId > tiles.Length - 1 ) 
		{
			Debug.LogError("tile not found!");
			return;
		}

		if( IsPuzzleTileFound(tileId ) ) 
		{
			PuzzleProfile.instance.setPuzzleTileNotFound(this, tileId);
		}

		if( IsTileHintAvailable(tileId) ) 
		{
			LockTileHint( tileId );
		}
		SetChanged();
	}

	public bool IsPuzzleTileFound( int tileId ) 
	{
		return PuzzleProfile.instance.IsPuzzleTileFound(this, tileId);
	}

	/// <summary>
	/// Shared range check; it logs an error for any id above the last tile, so the query methods
	/// below also log when given such an id.
	/// </summary>
	bool CheckTileExists( int tileId ) 
	{
		if( tileId > tiles.Length - 1 ) 
		{
			Debug.LogError("tile not found!");
			return false;
		}
		return true;
	}

	public PuzzleTileInfo GetPuzzleTileInfo( int id ) 
	{
		if ( !CheckTileExists(id) ) 
			return null;
		return tiles[id];
	}

	public bool IsTileHintAvailable( int tileId ) 
	{
		return 
			CheckTileExists( tileId ) && 
				tiles[tileId].hasHint;
	}

	public bool IsTileHintUnlocked( int tileId ) 
	{
		if( !CheckTileExists(tileId) )
			return false;
		// IsTileHintAvailable repeats the range check, then the profile decides for hinted tiles
		// only.
		return IsTileHintAvailable( tileId )
			&& PuzzleProfile.instance.isPuzzleTileHintUnlocked(this, tileId);
	}

	public void UnlockTileHint( int tileId ) 
	{
		if( !CheckTileExists(tileId) )
				return;
		PuzzleProfile.instance.unlockPuzzleTileHint(this, tileId);
		SetChanged( );
	}

	public void LockTileHint( int tileId ) 
	{
		if( !CheckTileExists( tileId ) )
				return;
		PuzzleProfile.instance.LockPuzzleTileHint(this, tileId);
		SetChanged( );
	}
	
	int GetFoundTilesCount() 
	{
		return PuzzleProfile.instance.GetFoundTilesCount(this);
	}

	public override string ReplaceInfoWildcards(string text) 
	{
		// {amount} becomes the total tile count, not the found count.
		return text.Replace("{amount}", tiles.Length.ToString( ));
	}
	public override string GetCompletionText() 
	{
		return GetFoundTilesCount().ToString( ) + "/" + tiles.Length.ToString( );
	}

	public override void Initialize() {
		
		// Any puzzle profile change, for any puzzle, marks this treasure and the manager changed.
		PuzzleProfile.instance.Changed += Instance_Changed;
	}

	public override void DeInitialize() {
		// Unsubscribing is skipped when the profile instance is already null.
		if (PuzzleProfile.instance != null) {
			PuzzleProfile.instance.Changed -= Instance_Changed;		
		}
	}

	void Instance_Changed (IDependencyObject obj) {
		SetChanged();
		TreasureManager.instance.SetChanged();
	}
}


[Serializable]
public class PuzzleTileInfo 
{
	public bool hasHint;
	public int tileId;
	/// <summary>
	/// Not serialized, so its value isn't saved with the tile data.
	/// </summary>
	[NonSerialized]
	public string tileLocation = "hidden";

	public PuzzleTileInfo( int tileid ) 
	{
		tileId = tileid;
	}

	/// <summary>
	/// Row-major index: in a _3x2 puzzle, row 1 column 2 gives 1*3+2 = 5, the last of ids 0..5.
	/// </summary>
	public static int GetTileId( PuzzleTreasure puzzle, int row, int column) 
	{
		return row * puzzle.columns + column;
	}
}

/// <summary>
/// Crown progress counts collected Special-class trophies; it counts as unlocked exactly when
/// complete.
/// </summary>
[Serializable]
public class CrownTreasure : Treasure
{
	public int amount;
	
	public CrownTreasure() 
	{
		
	}

	protected override TreasureType GetTreasureType() {
		return TreasureType.Crown;
	}

	public override bool IsComplete() 
	{
		return TrophyManager.instance.getTotalCollectedTrophiesCount(ATrophy.TrophyClass.Special) >= amount;
	}
	public override bool IsUnlocked() 
	{
		return IsComplete();
	}

	public override int GetCompletionPercent() 
	{
		if( amount == 0 ) 
		{
			return 100;
		}
		// The ratio is clamped to 0..1 before scaling: 2 of 5 gives 40, 7 of 5 gives 100.
		return Mathf.RoundToInt(Mathf.Clamp01((float) TrophyManager.instance.getTotalCollectedTrophiesCount(ATrophy.TrophyClass.Special) / (float) amount) * 100f);
	}
	public override string ReplaceInfoWildcards(string text) 
	{
		return text.Replace("{amount}", amount.ToString( ));
	}
	public override string GetCompletionText() 
	{
		// The count is clamped to amount, so 7 collected with amount 5 shows 5/5.
		return Mathf.Clamp(TrophyManager.instance.getTotalCollectedTrophiesCount(ATrophy.TrophyClass.Special), 0, amount) + "/" + amount.ToString( );
	}
	public override void Initialize() {
		TrophyManager.instance.Changed += Instance_Changed;
	}
	
	public override void DeInitialize() {
		// Unsubscribes only while the trophy manager singleton still exists.
		if (TrophyManager.DoesSingletonInstanceExist()) {
			TrophyManager.instance.Changed -= Instance_Changed;	
		}
	}
	
	void Instance_Changed (IDependencyObject obj) {
		SetChanged();
		TreasureManager.instance.SetChanged();
	}

}

/// <summary>
/// Trophy progress counts collected trophies of the TrophyClass enum's default value and compares
/// that against amount; unlocked equals complete.
/// </summary>
[Serializable]
public class TrophyTreasure : Treasure
{
	public int amount;
	
	public TrophyTreasure() 
	{
		
	}

	protected override TreasureType GetTreasureType() {
		return TreasureType.Trophy;
	}

	public override bool IsComplete() 
	{
		return TrophyManager.instance.getTotalCollectedTrophiesCount(default(ATrophy.TrophyClass)) >= amount;
	}
	public override bool IsUnlocked() 
	{
		return IsComplete();
	}

	public override int GetCompletionPercent() 
	{
		if( amount == 0 ) 
		{
			return 100;
		}
		// Same clamping as crowns: 3 of 4 gives 75.
		return Mathf.RoundToInt(Mathf.Clamp01((float) TrophyManager.instance.getTotalCollectedTrophiesCount(default(ATrophy.TrophyClass)) / (float) amount) * 100f);
	}
	public override string ReplaceInfoWildcards(string text) 
	{
		return text.Replace("{amount}", amount.ToString( ));
	}
	public override string GetCompletionText() 
	{
		return Mathf.Clamp(TrophyManager.instance.getTotalCollectedTrophiesCount(default(ATrophy.TrophyClass)), 0, amount) + "/" +  amount.ToString( );
	}
	public override void Initialize() {
		TrophyManager.instance.Changed += Instance_Changed;
	}
	
	public override void DeInitialize() {
		if (TrophyManager.DoesSingletonInstanceExist()) {
			TrophyManager.instance.Changed -= Instance_Changed;
		}
	}
	
	void Instance_Changed (IDependencyObject obj) {
		SetChanged();
		TreasureManager.instance.SetChanged();
	}
}
