/// <summary>
/// Random penguin table handed to every new batch.
/// </summary>
[System.Serializable]
public class PinguTable
{
}
