/*
 * Builds a lookup from each puzzle tile key "puzzleId_tileIndex" to a label saying where that tile
 * is awarded. The sources are level package targets, mini-game rewards, treasures and player
 * level-up definitions. The labels are then written into the tiles of every puzzle. AwakeEx waits
 * for its services, takes the puzzle list from TreasureManager, and only then runs
 * InitializePuzzles, because the lookup must be complete before tiles are assigned. Public methods
 * find puzzles by id to test existence, unlock tiles and query the unlocked state.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using TordeRel;
using UnityEngine;


public class PuzzleManager : SingletonInitializationBehaviour< PuzzleManager >
{
	[NonSerialized]
	public int selectedPuzzleTile;
	
	private LevelPackages levelPackages;
	private TreasureManager treasureManager;
	private Configuration configuration;
	
	/// <summary>
	/// This is the same list object as treasureManager.puzzleTreasures, assigned in AwakeEx, and it
	/// is null until then.
	/// </summary>
	[NonSerialized]
    public List<PuzzleTreasure> puzzles;
	
	/// <summary>
	/// Each key maps to a label such as "{Level} 12" and may be registered only once.
	/// </summary>
	private Dictionary<string, string> puzzleTileRewardLocations = new Dictionary<string, string>(); 
		
	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return TordeRel.InitializationBehaviour.WaitAll( 
									base.AwakeEx(), 
									WaitForServiceAlive<PuzzleProfile>(), 
									this.GetService( out levelPackages ), 
									this.GetService( out treasureManager ),
									this.GetService( out configuration) );
		
		puzzles = treasureManager.puzzleTreasures;
		
		InitializePuzzles();
	}
	
	private void InitializePuzzles()
	{
		// Order matters: when a key appears in several sources, the first source keeps its label
		// and later ones only log an error.
		FindPuzzleTilesDefinedInLevelsOrMap();
		FindPuzzleTilesDefinedInMiniGame();
		FindPuzzleTilesDefinedInTreasures();
		FindPuzzleTilesDefinedInPlayerLevelUp();
		
		for(int i = 0; i < puzzles.Count; i++)
		{
			SetPuzzleTilesLocations(puzzles[i]);
		}
	}
	
	private void SetPuzzleTilesLocations(PuzzleTreasure puzzle)
	{
		foreach(PuzzleTileInfo tileInfo in puzzle.tiles)
		{
			// Built in the same way as the keys in AddPuzzleTileRewardConfig; for example, puzzle
			// 3 with tileId 0 gives "3_0".
			string puzzleTileID = puzzle.puzzleId + "_" + tileInfo.tileId;
			if (!puzzleTileRewardLocations.ContainsKey(puzzleTileID))
			{
				Debug.LogError("PuzzleTile " + puzzleTileID + " not defined!");
				// A tile that no reward source defines keeps its existing tileLocation.
				continue;
			}
			tileInfo.tileLocation = puzzleTileRewardLocations[puzzleTileID];
		}
	}
	
    private void FindPuzzleTilesDefinedInLevelsOrMap()
    {
		foreach (PackageInfo packageInfo in levelPackages.levelPackages)
		{
			foreach (TargetInfo target in packageInfo.targets)
			{
				// A level target can carry several rewards in a dictionary, while a map chest
				// target carries a single reward. Targets of any other kind are ignored.
				LevelTargetInfo tmpLevel = target as LevelTargetInfo;
				if (tmpLevel != null)
				{
					foreach (var rewardPair in tmpLevel.rewards)
					{
						if (rewardPair.Value.GetRewardType() == Reward.RewardType.PuzzleTile)
						{
							PuzzleTileRewardConfigEntry config = rewardPair.Value.config as PuzzleTileRewardConfigEntry;
							AddPuzzleTileRewardConfig(config, "{Level} " + tmpLevel.index.ToString());
						}
					}
				}
				else
				{
					RewardTargetInfo mapChest = target as RewardTargetInfo;
					if (mapChest != null && mapChest.reward.GetRewardType() == Reward.RewardType.PuzzleTile)
					{
						PuzzleTileRewardConfigEntry config = mapChest.reward.config as PuzzleTileRewardConfigEntry;
						AddPuzzleTileRewardConfig(config, "{MapChest}");
					}
				}
                
			}
		}
	}
	
	private void FindPuzzleTilesDefinedInMiniGame()
	{
        for (int i = 0; i < configuration.miniGameRewardProbabilityList.Count; i++)
        {
            // The tile id follows a three-character prefix; for example, "PT_5_2" becomes "5_2"
            // after Substring(3).
            if (configuration.miniGameRewardProbabilityList[i].data.reward.StartsWith("PT"))
            {
                AddPuzzleTileRewardConfig(configuration.miniGameRewardProbabilityList[i].data.reward.Substring(3), "{MiniGame}");
            }
        }
	}
	
	private void FindPuzzleTilesDefinedInTreasures()
	{
        for (int i = 0; i < treasureManager.treasures.Count; i++)
        {
            // Selection is by the rewardId prefix, but the tile data is read from the reward's
            // config object.
            if (treasureManager.treasures[i].rewardId.StartsWith("PT"))
            {
                AddPuzzleTileRewardConfig(treasureManager.treasures[i].reward.config as PuzzleTileRewardConfigEntry, "{Treasure} " + treasureManager.treasures[i].treasureId.ToString());
            }
        }
	}
	
	private void FindPuzzleTilesDefinedInPlayerLevelUp()
	{
		for(int i = 0; i < configuration.playerLevelDefinitions.Count; i++)
		{
			if (configuration.playerLevelDefinitions[i].reward.StartsWith("PT"))
			{
				// The label is offset by two, so the first definition (i = 0) is reported as
				// player level 2.
				AddPuzzleTileRewardConfig(configuration.playerLevelDefinitions[i].reward.Substring(3), "{PlayerLevel} " + (i+2));
			}
		}
	}
	
	private void AddPuzzleTileRewardConfig(PuzzleTileRewardConfigEntry config, string location)
	{
		// config.tileId is passed through unchanged; only the string form is shifted to a 0-based
		// index in GetPuzzleAnd0BasedTileIndex.
		AddPuzzleTileRewardConfig(config.puzzleId, config.tileId, location);
	}
	
	private void AddPuzzleTileRewardConfig(string rewardId, string location)
	{
		int puzzle;
		int tileID;
		GetPuzzleAnd0BasedTileIndex(out puzzle, out tileID, rewardId);
		AddPuzzleTileRewardConfig(puzzle, tileID, location);
	}
	
	private void AddPuzzleTileRewardConfig(int puzzleId, int tileId, string location)
	{
		// For example, puzzle 5 with tile index 1 gives the key "5_1".
		string key = puzzleId + "_" + tileId;
		if (puzzleTileRewardLocations.ContainsKey(key))
		{
			Debug.LogError("Tile " + key + " is defined more than once!");
			return;
		}
		puzzleTileRewardLocations.Add(key, location);
	}
	
	/// <summary>
	/// Parses the 1-based form "puzzle_tile", so "5_2" gives puzzle 5 and tileID 1. A string with
	/// no underscore or with a non-numeric part throws here, and nothing in this class catches it.
	/// </summary>
	private void GetPuzzleAnd0BasedTileIndex(out int puzzle, out int tileID, string rewardID)
    {
        string[] parts = rewardID.Split('_');
        puzzle = int.Parse(parts[0]);
        tileID = int.Parse(parts[1]) - 1;
    }
	
	public bool PuzzleExists(int puzzleId)
	{
		// This is a linear search over the puzzle list.
		return puzzles.Exists( x => x.puzzleId.Equals(puzzleId) );
	}
	
	public void UnlockPuzzleTile(int puzzleId, int tileId)
	{
		if (PuzzleExists(puzzleId))
		{
			// An unknown puzzle id is ignored without any message.
			getPuzzle(puzzleId).SetPuzzleTileFound( tileId );	
		}
	}
	
	public bool IsPuzzleUnlocked(int puzzleId)
	{
		return ( PuzzleExists( puzzleId ) && getPuzzle( puzzleId ).IsUnlocked() );
	}
	
	public PuzzleTreasure getPuzzle(int puzzleId)
	{
		// First throws InvalidOperationException when no puzzle matches, which is why the methods
		// above check PuzzleExists first.
		return puzzles.First( x => x.puzzleId == puzzleId );	
	}
}
