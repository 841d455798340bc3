/// <summary>
/// Strength of a vibration effect; the game sends each effect once per strength.
/// </summary>
public enum VibrationStrength
{
    Light,
    Medium,
    Strong
}
