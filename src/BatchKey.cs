/*
 * Serializable settings for one key batch stage: its name, penguin count and how it grows, time
 * increase and cap, spawn probability for each order, initial time and acceleration cost. The
 * inner struct pairs a penguin order with its probability.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BatchKey
{
    [System.Serializable]
    public struct PenguinInKeyBatch
    {
        public int order;
        public int probability;
    }

    public string batchName = "Lote 1";
    public int penguinsPerBatch = 5;
    public float penguinIncrease = 0.4f;
    public int timeIncrease = 5;
    public int keyBatch = 10;
    public int maxTime = 2400;
    public List<PenguinInKeyBatch> penguinProbabilities;
    public Vector2 minMaxPenguinsPerBatch = Vector2.one;
    [HideInInspector]
    public int probabilityBatchIncrease = 5;

    public int initialTime;

    public bool probabilityIncreasesByBatch;

    public int accelerationCost = 240;

    public BatchKey()
    {}
}
