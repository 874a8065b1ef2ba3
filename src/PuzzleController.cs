/*
 * A scene singleton that owns the saved puzzle progress and turns rewards into pending puzzle
 * pieces. Start loads PuzzleData from SaveManager, merges it with the definitions and reports the
 * pending count through PuzzlePiecePending. Every change is saved immediately. A separate
 * remainingPiecesAmount counter decides whether piece rewards can still be offered.
 */
using UnityEngine;
using UnityEngine.Events;

public class PuzzleController : MonoBehaviour
{
    /// <summary>
    /// Listeners receive puzzleData.GetPendingPiecesAmount() once after loading and again after
    /// each new pending piece.
    /// </summary>
    public delegate void OnPuzzlePiecePending(int pendingPieces);
    public event OnPuzzlePiecePending PuzzlePiecePending;
    public static PuzzleController instance;

    public PinguPuzzleSO pinguPuzzleSO;

    private PuzzleData puzzleData;
    public int probabilityToFindPieceInPenguins = 10;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        puzzleData = SaveManager.Instance.LoadPuzzleData();
        puzzleData.InitPuzzles(pinguPuzzleSO);
        PuzzlePiecePending?.Invoke(puzzleData.GetPendingPiecesAmount());
    }

    public void SetRandomPiecePending()
    {
        var puzzle = puzzleData.GetRandomUnfinishedPuzzle();
        // A null puzzle means there is nothing left to hand out, so there is no mission progress,
        // no save and no event.
        if (puzzle != null)
        {
            var puzzlePiece = puzzle.GetRandomMissingPuzzlePiece();
            puzzle.SetPendingPiece(puzzlePiece);
            MissionsManager.instance.UpdateMissions(GlobalData.MissionsType.CollectPuzzlePiece);
            SaveManager.Instance.SavePuzzlesData(puzzleData);
            PuzzlePiecePending?.Invoke(puzzleData.GetPendingPiecesAmount());
        }
    }

    public bool HasAvailablePuzzles()
    {
        return puzzleData.HasAvailablePuzzles();
    }

    public bool HasRemainingPieces()
    {
        return puzzleData.remainingPiecesAmount > 0;
    }

    public void ReduceRemainingPieces()
    {
        puzzleData.remainingPiecesAmount--;

        // The clamp keeps extra calls at 0 instead of going negative; the new value is saved right
        // away.
        if (puzzleData.remainingPiecesAmount < 0)
            puzzleData.remainingPiecesAmount = 0;

        SaveManager.Instance.SavePuzzlesData(puzzleData);
    }
}
