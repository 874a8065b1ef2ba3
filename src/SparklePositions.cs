/*
 * A pool of free anchor transforms for sparkles: taking one removes it from the list, and
 * returning one appends it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SparklePositions : MonoBehaviour
{
    public static SparklePositions instance;
    [SerializeField] public List<Transform> availablePositions = new List<Transform>();


    void Awake()
    {
        instance = this;
    }

    public bool HasAvailablePositions
    {
        get
        {
            return availablePositions.Count > 0;
        }
    }

    public Transform UseRandomPosition()
    {
        // The int overload of Random.Range excludes the max, so the index is valid on a non-empty
        // list; an empty list throws, so check HasAvailablePositions first.
        int randomPositionIdx = Random.Range(0, availablePositions.Count);
        Transform chosenAvailablePosition = availablePositions[randomPositionIdx];
        availablePositions.RemoveAt(randomPositionIdx);
        return chosenAvailablePosition;
    }

    public void ReturnAvailablePosition(Transform position)
    {
        // The anchor is appended without a duplicate check.
        availablePositions.Add(position);
    }
}
