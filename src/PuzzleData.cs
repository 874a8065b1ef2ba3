using System.Collections.Generic;

/// <summary>
/// Saved puzzles and the count of pieces still to be found.
/// </summary>
[System.Serializable]
public class PuzzleData
{
    public List<PinguPuzzle> puzzles = new List<PinguPuzzle>();
    public int remainingPiecesAmount;

    /// <summary>
    /// Adds every puzzle of the asset that the save does not hold yet, with all its pieces to find.
    /// </summary>
    public void InitPuzzles(PinguPuzzleSO pinguPuzzleSO)
    {
        foreach (var puzzleData in pinguPuzzleSO.puzzles)
        {
            if (puzzles.Exists(x => x.puzzleName == puzzleData.puzzleName)) continue;

            PinguPuzzle puzzle = new PinguPuzzle() { puzzleName = puzzleData.puzzleName };
            puzzle.GeneratePuzzlePieces(puzzleData.numberOfPieces);
            puzzles.Add(puzzle);
            remainingPiecesAmount += puzzleData.numberOfPieces;
        }
    }

    public int GetPendingPiecesAmount()
    {
        int pendingPieces = 0;
        foreach (var puzzle in puzzles)
        {
            pendingPieces += puzzle.pendingPieces.Count;
        }
        return pendingPieces;
    }

    public bool HasAvailablePuzzles()
    {
        return GetUnfinishedPuzzles().Count > 0;
    }

    /// <summary>
    /// Null when no puzzle can take another pending piece.
    /// </summary>
    public PinguPuzzle GetRandomUnfinishedPuzzle()
    {
        var unfinishedPuzzles = GetUnfinishedPuzzles();
        if (unfinishedPuzzles.Count == 0) return null;

        return unfinishedPuzzles[UnityEngine.Random.Range(0, unfinishedPuzzles.Count)];
    }

    private List<PinguPuzzle> GetUnfinishedPuzzles()
    {
        return puzzles.FindAll(x => !x.IsPuzzleFinished() && x.HasPendingPieces());
    }
}
