/*
 * Keeps named percentage multipliers loaded from save, and GetTotalMultipliers returns their sum.
 * Each change raises MultiplierChange and saves the whole dictionary. CurrentMultipliers is null
 * until Start loads it, so the methods depend on Start having run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MultiplierController : MonoBehaviour
{
    public static MultiplierController instance;
    public Dictionary<string, float> CurrentMultipliers { get; private set; }

    public delegate void OnMultiplierChange();
    public event OnMultiplierChange MultiplierChange;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        CurrentMultipliers = SaveManager.Instance.LoadMultipliersData();
    }

    public void AddMultiplier(string name, float percentage)
    {
        if (CurrentMultipliers.ContainsKey(name))
        {
            // Repeated names add up: 10 then 5 gives 15.
            CurrentMultipliers[name] += percentage;
        }
        else
        {
            CurrentMultipliers.Add(name, percentage);
        }

        MultiplierChange?.Invoke();

        SaveManager.Instance.SaveMultipliersData(CurrentMultipliers);
    }

    public void RemoveMultiplier(string name)
    {
        if (CurrentMultipliers.ContainsKey(name))
        {
            CurrentMultipliers.Remove(name);

            MultiplierChange?.Invoke();

            SaveManager.Instance.SaveMultipliersData(CurrentMultipliers);
        }
    }

    public void ReduceMultiplier(string name, float amount)
    {
        if (CurrentMultipliers.ContainsKey(name))
        {
            CurrentMultipliers[name] -= amount;

            // Removed only below zero, so reducing 15 by 15 leaves an entry of 0.
            if (CurrentMultipliers[name] < 0)
                CurrentMultipliers.Remove(name);

            MultiplierChange?.Invoke();

            SaveManager.Instance.SaveMultipliersData(CurrentMultipliers);
        }
    }

    public float GetTotalMultipliers()
    {

        // An empty dictionary sums to 0.
        return CurrentMultipliers.Sum(x => x.Value);
    }
}
