using System;

[Serializable]
public class PenguinsConfigData
{

    /// <summary>
    /// Defaults give tier 1 below 90, and each doubling of the grid adds a tier.
    /// </summary>
    public ulong batchBaseInterval = 45; // Interval where the batch value will be calculated
    public ulong batchBaseValue = 5; // Added constant value 
    public float batchBaseAddedValue = 0.4f; // Earned value per interval without added constant value
    /// <summary>
    /// Multiplies the base per tier above the first. With 2, tier 2 gives 5 + 5·2·1 = 15.
    /// </summary>
    public double batchBaseGrowSpeed = 2f;
    public double batchBaseAddedGrowSpeed = 2f;
}
