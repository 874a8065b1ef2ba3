/*
 * Places its bases in a row centred on the local origin, spaced by the given separation.
 */
using UnityEngine;

public class MergeRowController : MonoBehaviour
{
    public MergeableBase[] mergeBases;


    public void UpdateSeparation(float separation)
    {
        if (mergeBases == null || mergeBases.Length == 0) return;
        Vector3 position = Vector3.zero;

        // Four bases at separation 2 start at -4 + 1 = -3, giving -3, -1, 1, 3; three bases start
        // at -2, giving -2, 0, 2.
        int halfSize = mergeBases.Length / 2;

        if (mergeBases.Length % 2 == 0)
        {
            position += Vector3.left * separation * halfSize + Vector3.right * (separation / 2);
        }
        else
        {
            position += Vector3.left * separation * halfSize;
        }

        for (int i = 0; i < mergeBases.Length; i++)
        {
            if (mergeBases[i] == null) continue;

            mergeBases[i].transform.localPosition = position + Vector3.right * separation * i;
        }
    }
}
