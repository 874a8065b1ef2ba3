using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

[Serializable]
public class PinguPuzzle
{
    [SerializeField] public string puzzleName;
    [SerializeField] public List<PuzzlePiece> puzzlePieces = new List<PuzzlePiece>();
    [SerializeField] public List<PuzzlePiece> pendingPieces = new List<PuzzlePiece>();
    
    /// <summary>
    /// Appends pieces indexed 0..numberOfPieces-1 without clearing, so calling it twice on one
    /// puzzle duplicates every index.
    /// </summary>
    public void GeneratePuzzlePieces(int numberOfPieces)
    {
        for (int i = 0; i < numberOfPieces; i++)
        {
            PuzzlePiece piece = new PuzzlePiece()
            {
                index = i
            };
            puzzlePieces.Add(piece);
        }
    }

    /// <summary>
    /// A pending piece is removed first so it stops counting toward HasPendingPieces; the index
    /// must exist in puzzlePieces or the Find result is null.
    /// </summary>
    public void UnlockPuzzlePiece(int puzzleIndex)
    {
        var pendingPiece = pendingPieces.Find(x => x.index == puzzleIndex);
        // Find returns null when no pending piece matches, and Contains(null) is false, so a piece
        // that was never pending is still unlocked.
        if (pendingPieces.Contains(pendingPiece))
        {
            pendingPieces.Remove(pendingPiece);
        }

        puzzlePieces.Find(x => x.index == puzzleIndex).isUnlocked = true;
    }

    public void SetPendingPiece(PuzzlePiece puzzlePiece)
    {
        pendingPieces.Add(puzzlePiece);
    }

    // Check if puzzle has been fully completed
    public bool IsPuzzleFinished()
    {
        return puzzlePieces.All(x => x.isUnlocked);
    }

    // Check if puzzle has not been fully pended
    public bool HasPendingPieces()
    {
        // True while fewer pieces are pending than are still locked, e.g. 2 pending of 9 locked
        // pieces; an unlocked piece is no longer pending, so it counts on neither side.
        return pendingPieces.Count < puzzlePieces.Count(x => !x.isUnlocked);
    }

    private List<PuzzlePiece> GetMissingPuzzlePieces()
    {
        // Pending entries are told apart by index: after a load they are other objects than the
        // ones held in puzzlePieces.
        return puzzlePieces.FindAll(x => !x.isUnlocked && !pendingPieces.Exists(p => p.index == x.index));
    }

    // Get a random missing puzzle piece to set as pending piece
    public PuzzlePiece GetRandomMissingPuzzlePiece()
    {
        var missingPuzzlePieces = GetMissingPuzzlePieces();
        // With no missing pieces Range(0, 0) returns 0 and the indexing below throws, so callers
        // must first know a piece is missing.
        int rndIndex = UnityEngine.Random.Range(0, missingPuzzlePieces.Count);
            
        return missingPuzzlePieces[rndIndex];
    }
}
