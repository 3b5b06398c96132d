/*
 * Owns the configured treasures, combining the four typed lists into one cached list used for
 * lookups, initialization and the cheat panel. Awake waits for base setup and the treasure
 * profile, then initializes each treasure; destroy deinitializes them before base teardown. Unlock
 * confirmation and reward collection are read and written through the profile, so those calls rely
 * on awake having fetched it. A cheat GUI section shows each treasure's state and lets tiles and
 * reward flags be toggled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using TordeRel.CheatGui;
using System.Collections;

public class TreasureManager : SingletonInitializationBehaviour<TreasureManager>
{
	Treasure selectedTreasure;
	/// <summary>
	/// Later additions to these lists are not reflected once the combined treasures list has been
	/// built.
	/// </summary>
	public List<PuzzleTreasure> puzzleTreasures = new List<PuzzleTreasure>(); 
	public List<TrophyTreasure> trophyTreasures = new List<TrophyTreasure>(); 
	public List<CrownTreasure> crownTreasures = new List<CrownTreasure>(); 
	public List<PlayerLevelTreasure> playerLevelTreasures = new List<PlayerLevelTreasure>(); 


	List<Treasure> _treasures;

	TreasureProfile treasureProfile;

	/// <summary>
	/// The currently chosen treasure; setting a different value raises SetChanged, while setting
	/// the same one does nothing.
	/// </summary>
	public Treasure SelectedTreasure
	{
		get { return selectedTreasure;	}
		set 
		{
			if( selectedTreasure == value ) 
				return;
			selectedTreasure = value;
			
			SetChanged();
		}
	}

	public List<Treasure> treasures
	{
		get
		{
			if( _treasures == null ) 
			{
				// Order is puzzle, trophy, crown, then player level, which decides both cheat
				// panel order and which duplicate id GetTreasure returns.
				_treasures = puzzleTreasures.Cast<Treasure>( )
						 .Concat(trophyTreasures.Cast<Treasure>( ))
						 .Concat(crownTreasures.Cast<Treasure>( ))
						 .Concat(playerLevelTreasures.Cast<Treasure>()).ToList();
			}
			return _treasures;
		}
	}

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(), GetService(out treasureProfile));

		// Each treasure subscribes to its progress source here.
		for (int i = 0; i < treasures.Count; i++) {
			treasures[i].Initialize();
		}
	}

	protected override void OnDestroyEx() {
		for (int i = 0; i < treasures.Count; i++) {
			// Treasures unsubscribe before base teardown runs.
			treasures[i].DeInitialize();
		}

		base.OnDestroyEx();
	}
	
	protected override void OnServiceChanged() 
	{
		base.OnServiceChanged();

		// Only puzzle, crown and player-level treasures are marked here, before the manager
		// itself.
		for( int i = 0; i < puzzleTreasures.Count; i++ ) 
		{
			puzzleTreasures[i].SetChanged( );
		}

		for( int i = 0; i < crownTreasures.Count; i++ ) 
		{
			crownTreasures[i].SetChanged( );
		}

		for( int i = 0; i < playerLevelTreasures.Count; i++ ) 
		{
			playerLevelTreasures[i].SetChanged( );
		}
		

		SetChanged( );
	}

	public Treasure GetTreasure(int treasureId) 
	{
		// Returns null when no treasure has the id.
		return treasures.FirstOrDefault(x => x.treasureId == treasureId);
	}

	public bool IsAnyTreasureUnlocked() 
	{
		for( int i = 0; i < treasures.Count; i++ ) 
		{
			if( treasures[i].IsUnlocked( ) )
				return true;
		}
		return false;
	}

	public bool IsUnlockConfirmed(Treasure treasure) 
	{
		// treasureProfile is set in AwakeEx, so this call and the profile calls below need awake
		// to have finished.
		return treasureProfile.IsUnlockConfirmed(treasure);
	}

	public void SetUnlockConfirmed(Treasure treasure, bool value) 
	{
		treasureProfile.SetUnlockConfirmed(treasure, value);
	}
	
	public bool IsRewardCollected(Treasure treasure) 
	{
		return treasureProfile.IsRewardCollected(treasure);
	}

	public void SetRewardCollected(Treasure treasure) 
	{
		treasureProfile.SetRewardCollected(treasure);
	}

	public void SetRewardNotCollected(Treasure treasure) 
	{
		treasureProfile.SetRewardNotCollected(treasure);
	}


	/// <summary>
	/// Both passes allocate the same rects so the layout height matches, but drawing and input
	/// happen only when isRenderPass is true.
	/// </summary>
	[CheatGuiCustomContent]
	TordeRel.CheatGui.Cursor DrawTreasures( TordeRel.CheatGui.Cursor cursor, bool isRenderPass) 
	{
		for( int j = 0; j < treasures.Count; j++ ) 
		{
			var treasure = treasures[j];
			{
				var reactRect = cursor.Allocate( CheatGui.lineHeight * 2f);
				if( isRenderPass ) 
					GUI.Label(reactRect, treasure.treasureId.ToString( ), CheatGui.labelStyle);

				// Shifting both edges by half the row width moves the status label into the right half.
				float halfWidth = reactRect.width / 2f;
				reactRect.xMin += halfWidth;
				reactRect.xMax += halfWidth;
				reactRect.height = CheatGui.lineHeight;

				if( isRenderPass ) 
				{
					var vbackup = GUI.color;
					if( treasure.IsUnlocked( ) ) 
					{
						GUI.color = Color.cyan;
						GUI.Label(reactRect, "Unlocked", CheatGui.labelStyle);
					}
					else 
					{
						GUI.color = Color.blue;
						GUI.Label(reactRect, "Locked", CheatGui.labelStyle);
					}
					GUI.color = vbackup;
				}

				// Moves to the next line: one line height plus a 2-unit gap below the status
				// label.
				reactRect.y += CheatGui.lineHeight + 2f;

				if( isRenderPass ) 
				{
					var rewardCollected = treasure.IsRewardCollected( );
					var collectValue = GUI.Toggle(reactRect, rewardCollected, "Reward Collected", CheatGui.toggleStyle);
					// The toggle shows the saved flag on each pass, so a collect refused for an
					// incomplete treasure shows unchecked again on the next pass.
					if( rewardCollected != collectValue ) 
					{
						if( collectValue ) 
						{
							treasure.CollectReward(GameTracker.ResourceLocation.CheatGuiSource);
						}
						else 
						{
							treasure.UnCollectReward();
						}
					}
				}
			}

			// treasureType comes from the subclass, so each as-cast matches its case.
			switch(treasure.treasureType) 
			{
				case Treasure.TreasureType.Puzzle:
					DrawPuzzleTreasure(ref cursor, isRenderPass, treasure as PuzzleTreasure);
					break;
				case Treasure.TreasureType.Trophy:
					DrawTrophyTreasure(ref cursor, isRenderPass, treasure as TrophyTreasure);
					break;
				case Treasure.TreasureType.Crown:
					DrawCrownTreasure(ref cursor, isRenderPass, treasure as CrownTreasure);
					break;
				case Treasure.TreasureType.PlayerLevel:
					DrawPlayerLevelTreasure(ref cursor, isRenderPass, treasure as PlayerLevelTreasure);
					break;
			}

			cursor.Allocate(CheatGui.boxSpacing);
		}
		return cursor;
	}

	void DrawPuzzleTreasure( ref TordeRel.CheatGui.Cursor cursor, bool isRenderPass, PuzzleTreasure treasure ) 
	{
		// A zero-height allocation only reads the available row width.
		var reactRect = cursor.Allocate(0);

		var rows = treasure.rows;
		var cols = treasure.columns;
		var width = reactRect.width / 2f;

		for( int i = 0; i < rows; i++ ) {
			
			reactRect = cursor.Allocate(CheatGui.buttonHeight);
			// Each button is a third of the row, so up to three columns fit side by side.
			width = reactRect.width / 3f;
			var columnRect = reactRect;
			columnRect.width = width;

			for( int j = 0; j < cols; j++ ) 
			{
				if( isRenderPass ) 
				{
					var backupCol = GUI.color;
					var tileId = PuzzleTileInfo.GetTileId(treasure, i, j);
					var hasTile = treasure.IsPuzzleTileFound(tileId);
					if( hasTile ) 
					{
						GUI.color = Color.green;
					}
					// Clicking a tile flips its found state, which also locks or unlocks its hint.
					if( GUI.Button(columnRect, tileId.ToString( )) ) 
					{
						if( hasTile ) 
						{
							treasure.SetPuzzleTileNotFound(tileId);
						}
						else
						{
							treasure.SetPuzzleTileFound(tileId);
						}
					}
					GUI.color = backupCol;
				}
				columnRect.xMin += width;
				columnRect.xMax += width;
			}
		}
	}
	void DrawTrophyTreasure( ref TordeRel.CheatGui.Cursor cursor, bool isRenderPass, TrophyTreasure treasure ) 
	{
		var reactRect = cursor.Allocate(CheatGui.lineHeight * 2f);

		// Uses the same trophy count that TrophyTreasure uses for its progress.
		GUI.Label(reactRect, "Collected Trophies: " + TrophyManager.instance.getTotalCollectedTrophiesCount(default(ATrophy.TrophyClass)) + " / " + treasure.amount.ToString( ), CheatGui.labelStyle);

	}
	void DrawCrownTreasure( ref TordeRel.CheatGui.Cursor cursor, bool isRenderPass, CrownTreasure treasure ) 
	{
		var reactRect = cursor.Allocate(CheatGui.lineHeight * 2f);

		// Uses the Special-class count, as CrownTreasure does.
		GUI.Label(reactRect, "Collected Crowns: " + TrophyManager.instance.getTotalCollectedTrophiesCount(ATrophy.TrophyClass.Special) + " / " + treasure.amount.ToString( ), CheatGui.labelStyle);
		
	}

	void DrawPlayerLevelTreasure( ref TordeRel.CheatGui.Cursor cursor, bool isRenderPass, PlayerLevelTreasure playerLevelTreasure )
	{
		var reactRect = cursor.Allocate(CheatGui.lineHeight * 2f);
		
		// Compares the current player level against requiredLevel.
		GUI.Label(reactRect, "Level: " + PlayerLevelManager.instance.GetPlayerLevel( ) + " / " + playerLevelTreasure.requiredLevel.ToString( ), CheatGui.labelStyle);
	}
	

}
