/*
 * Works out which penguin orders make up a new batch from the grid's value. CalculateBatchValue
 * turns the grid value into a value budget that grows with a log2 config index.
 * FactorizePenguinsFromValue spends that budget greedily on penguins worth 2 to the power of their
 * order. DistributeSpaces then halves high orders until the batch fills its spaces.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Numerics;


[CreateAssetMenu(fileName = "DefaultBatchData", menuName = "BatchData")]
public class BatchData : ScriptableObject
{

    public int batchCanAccelerateWithAds = 10;
    public int maximumAdsToAccelerate = 3;
    public int timeToResetBatch = 10;
    public float probabilityToSpawnCollectible = 0;
    public List<BatchKey> keyBatches;
    /// <summary>
    /// This counter is static, so every BatchData asset shares it; DistributeSpaces resets it and
    /// SplitExpression counts entries against the space limit.
    /// </summary>
    static int countDistribution = 0;
    public PenguinsConfigData penguinsConfigData;

    public List<int> GetBatchPenguins(ulong gridMaxValue, int batchSpaces, int maxUnlockedOrder)
    {
        CalculateConfigIndex(gridMaxValue);
        ulong batchValue = CalculateBatchValue(gridMaxValue);
        List<int> entryExpressions = FactorizePenguinsFromValue(batchValue, maxUnlockedOrder);
        entryExpressions = DistributeSpaces(entryExpressions, batchSpaces, maxUnlockedOrder);

        return entryExpressions;
    }

    public int CalculateConfigIndex(ulong gridValue)
    {
        // The grid value is divided by the interval with integer division. With an interval of 45,
        // a grid value of 450 gives 10, and floor(log2 10) + 1 = 4; anything below 90 gives 1.
        BigInteger configIndex = gridValue / penguinsConfigData.batchBaseInterval;
        if(configIndex <= 1)
        {
            return 1;
        }else
        {
            return (int)BigInteger.Log(configIndex, 2) + 1;
        }

    }

    public ulong CalculateBatchValue(ulong gridValue)
    {
        int configIndex = CalculateConfigIndex(gridValue);
        // With base 5, grow speed 2 and index 4 this is 5 + 5*2*3 = 35. The added part scales the
        // grid value by a rate that grows with the same index, and the sum is truncated.
        double batchValue = penguinsConfigData.batchBaseValue + (penguinsConfigData.batchBaseValue * penguinsConfigData.batchBaseGrowSpeed * (configIndex - 1));
        double addedValue = (gridValue / batchValue) * (penguinsConfigData.batchBaseAddedValue + (penguinsConfigData.batchBaseAddedValue * penguinsConfigData.batchBaseAddedGrowSpeed * (configIndex - 1)));

        return (ulong)(batchValue + addedValue);

    }

    public List<int> FactorizePenguinsFromValue(ulong batchValue, int maxUnlocked)
    {
        if (maxUnlocked < 0)
            maxUnlocked = 0;
        List<int> entryExpressions = new List<int>();
        int maxConsecutiveOrders = 8;
        // At most nine orders are tried, from maxUnlocked down to maxUnlocked - 8, and any value
        // below the lowest one is dropped. For a value of 11 with maxUnlocked 2 the result is 2,
        // 2, 1, 0.
        for (int i = maxUnlocked; i >= maxUnlocked - maxConsecutiveOrders && i >= 0; i--)
        {
            BigInteger penguinValue = BigInteger.Pow(2, i);

            if (penguinValue <= batchValue)
            {
                BigInteger count = BigInteger.Divide(batchValue, penguinValue);
                batchValue -= (ulong)BigInteger.Multiply(count, penguinValue);

                for (int j = 0; j < count; j++)
                    entryExpressions.Add(i);
            }
        }
        return entryExpressions;
    }

    public List<int> DistributeSpaces(List<int> entryExpressions, int spaces, int maxUnlocked)
    {
        if (maxUnlocked < 0)
            maxUnlocked = 0;
        countDistribution = entryExpressions.Count;
        // A list that already has as many entries as there are spaces, or more, is returned
        // unchanged.
        if (countDistribution >= spaces)
            return entryExpressions;

        List<int> finalEntryExpressions = new List<int>();
        for (int i = 0; i < entryExpressions.Count; i++)
        {
            finalEntryExpressions.AddRange(SplitExpression(entryExpressions[i], spaces,maxUnlocked));
        }

        return finalEntryExpressions;
    }

    List<int> SplitExpression(int penguinOrder, int spaces, int maxUnlocked)
    {
        List<int> expression = new List<int>();

        // Order k splits into two entries of order k-1, which keeps the total value, until the
        // entry count reaches spaces or the order reaches the floor. With 3 spaces and floor 0,
        // [3] becomes 1, 1, 2.
        if (countDistribution >= spaces || penguinOrder <= minOrder(maxUnlocked))
        {
            expression.Add(penguinOrder);
            return expression;
        }

        penguinOrder -= 1;
        countDistribution++;

        expression.AddRange(SplitExpression(penguinOrder, spaces, maxUnlocked));
        expression.AddRange(SplitExpression(penguinOrder, spaces, maxUnlocked));
        return expression;

    }

    int minOrder(int maxUnlocked)
    {
        int min = maxUnlocked - 8;
        if (min < 0)
            min = 0;
        return min;
    }

    public int MaxUnlockedByGrid(ulong gridValue)
    {
        if (gridValue < 1)
            return 0;
        // This is the floor of log2, so 1000 gives 9; 0 gives 0.
        return (int) BigInteger.Log(gridValue, 2);
    }

}
