/// <summary>
/// The statistics of the hall of fame, in fixed slots per group.
/// </summary>
[System.Serializable]
public class HallOfFameSaveData
{
    /// <summary>Seconds played.</summary>
    public double time;
    public int[] game = new int[4];
    public float[] distance = new float[8];
    public float[] records = new float[2];
    public int[] collection = new int[7];
    public int[] collision = new int[7];
    public int[] death = new int[3];
    public int[] dodged = new int[9];
    public int[] minigame = new int[2];
}
