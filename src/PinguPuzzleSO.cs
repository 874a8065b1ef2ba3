/*
 * Design-time puzzle definitions, each with a name, an image and a piece count, plus the gem price
 * for puzzle pieces.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[CreateAssetMenu(fileName = "DefaultPuzzleSO", menuName = "PuzzleSO")]
public class PinguPuzzleSO : ScriptableObject
{
    public List<PinguPuzzleData> puzzles;
    public int puzzlePiecesGemsPrice = 3;
}

[Serializable]
public class PinguPuzzleData
{
    [SerializeField] public string puzzleName;
    [SerializeField] public Sprite puzzleImage;
    /// <summary>
    /// Intended as the number of pieces the puzzle is split into.
    /// </summary>
    [SerializeField] public int numberOfPieces;
}
