/*
 * A serializable record of one piece: its index within the puzzle and whether it is unlocked.
 */
using System;
using UnityEngine;

[Serializable]
public class PuzzlePiece
{
    [SerializeField] public int index;
    [SerializeField] public bool isUnlocked;
}
