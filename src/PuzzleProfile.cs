/*
 * Tracks puzzle progress per puzzle id: which tile ids have been found and which tile hints are
 * unlocked. The data is kept in SerializedPuzzle entries of the Profile's serialized profile,
 * which AwakeEx takes once Profile has initialized. Every query and update goes through
 * GetOrCreateSerializedPuzzle, and the updating methods call SetChanged afterwards.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using TordeRel;
using System;
using System.Collections;
using System.Collections.Generic;

[UnityEngine.ExecuteInEditMode]
public class PuzzleProfile : SingletonInitializationBehaviour<PuzzleProfile> {
    [NonSerialized]
    SerializedProfile profile;

    protected override IEnumerable AwakeEx() {
        var profile = default(Profile);
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(out profile));
        this.profile = profile.serializedProfile;
    }

    public bool IsPuzzleUnlocked(PuzzleTreasure puzzle) {
        // A puzzle counts as unlocked once any tile is found.
        return GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTilesIds.Count > 0;
    }

    public bool IsPuzzleComplete(PuzzleTreasure puzzle) {
        // Completion is count-based: a puzzle with 4 columns and 3 rows is complete when 12 tile
        // ids are stored.
        return GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTilesIds.Count == puzzle.columns * puzzle.rows;
    }

    public void setPuzzleTileFound( PuzzleTreasure puzzle, int tileId ) {
        GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTilesIds.Add(tileId);
        SetChanged();
    }

    public void setPuzzleTileNotFound( PuzzleTreasure puzzle, int tileId )
    {
        GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTilesIds.Remove(tileId);
        SetChanged();
    }

    public bool IsPuzzleTileFound(PuzzleTreasure puzzle, int tileId) {
        return GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTilesIds.Contains(tileId);
    }

    public int GetFoundTilesCount( PuzzleTreasure puzzleTreasure )
    {
        return GetOrCreateSerializedPuzzle(puzzleTreasure).unlockedPuzzleTilesIds.Count;
    }

    public bool isPuzzleTileHintUnlocked(PuzzleTreasure puzzle, int tileId) {
        return GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTileHints.Contains(tileId);
    }

    public void unlockPuzzleTileHint(PuzzleTreasure puzzle, int tileId) {
        // The containment check keeps a hint id from being added twice; SetChanged runs either
        // way.
        if( !isPuzzleTileHintUnlocked(puzzle, tileId) )
            GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTileHints.Add(tileId);
        SetChanged();
    }

    public void LockPuzzleTileHint(PuzzleTreasure puzzle, int tileId) {
        if (isPuzzleTileHintUnlocked(puzzle, tileId))
            GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTileHints.Remove(tileId);
        SetChanged();
    }

    public SerializedPuzzle GetOrCreateSerializedPuzzle(PuzzleTreasure puzzle) {
        return GetOrCreateSerializedPuzzle( puzzle.puzzleId );
    }

    public SerializedPuzzle GetOrCreateSerializedPuzzle(int puzzleId) {
        var serializedPuzzles = this.profile.serializedPuzzles;

        // Linear search by puzzleId. When no entry matches, a new one is appended to the profile
        // list, so even read-only queries such as IsPuzzleTileFound add an entry for an unseen
        // puzzle, without calling SetChanged.
        for (var i = 0; i < serializedPuzzles.Count; ++i)
            if (serializedPuzzles[i].puzzleId == puzzleId)
                return serializedPuzzles[i];

        var result = new SerializedPuzzle( puzzleId );
        serializedPuzzles.Add(result);
        return result;
    }
}
