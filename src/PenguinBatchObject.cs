/*
 * Batch entry for a penguin of a given order. Spawning may attach a puzzle piece. Selecting it
 * places the penguin on a free merge base and pays its entry price in coins.
 */
using UnityEngine;

[System.Serializable]
public class PenguinBatchObject : BatchObject
{
    public bool hasPuzzlePiece = false;
    public int order = 1;
    public int penguinPrice = 1;


    public PenguinBatchObject()
    {
        this.type = BatchObject.BatchType.Penguin;
        objectPoolKey = "MotorScooterPingu";
        hasPuzzlePiece = false;
    }

    public void SetPenguinOrder(int _order)
    {
       
        order = _order;
        // The price follows the penguin data for this order.
        penguinPrice = PingusManager.Instance.GetPenguinDataByOrder(order).entryPayment;
    }

    public override void OnSelect(GameObject pinguBatchObject)
    {
        // The piece is granted before the free-base check, so it is handed out even when no
        // penguin is placed.
        if (hasPuzzlePiece)
        {
            PuzzleController.instance.SetRandomPiecePending();
            hasPuzzlePiece = false;
        }
       


        if (MergeGridController.Instance.HasAvailableBase)
        {
            base.OnSelect(pinguBatchObject);
            MergeGridController.Instance.SpawnInRandomBase(order, MergeableType.Character);
            CurrencyManager.Instance?.AddCoins(penguinPrice);
            MissionsManager.instance.UpdateMissions(GlobalData.MissionsType.CollectPenguins);
        }
    }

    public override GameObject OnSpawn()
    {
        if (!hasPuzzlePiece && PuzzleController.instance.HasAvailablePuzzles() && PuzzleController.instance.HasRemainingPieces())
        {
            // Reseeds Unity's shared random state from the clock. With a chance of 10, draws 0
            // through 10 pass, which is 11 in 100.
            Random.InitState((int)System.DateTime.Now.Ticks);
            hasPuzzlePiece = Random.Range(0, 100) <= PuzzleController.instance.probabilityToFindPieceInPenguins;
        }
        if (hasPuzzlePiece)
        {
            PuzzleController.instance.ReduceRemainingPieces();
        }
        return base.OnSpawn();
    }


}
