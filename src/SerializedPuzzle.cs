/*
 * Saved state of one puzzle by id: which tiles and which tile hints are unlocked. Both lists start
 * empty.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SerializedPuzzle
{
	[ProtoMember(1)]
	public int puzzleId;
	[ProtoMember(2)]
	public List<int> unlockedPuzzleTilesIds = new List<int>();
	[ProtoMember(3)]
	public List<int> unlockedPuzzleTileHints = new List<int>();

	private SerializedPuzzle()
	{
	}

	public SerializedPuzzle(int puzzleId)
	{
		this.puzzleId = puzzleId;
	}
}
