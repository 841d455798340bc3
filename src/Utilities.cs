using UnityEngine;

/// <summary>
/// Small helpers shared by the menus and the runner.
/// </summary>
public static class Utilities
{
    // Languages whose script needs a larger font to stay legible.
    static readonly string[] asianLanguages = { "ja", "ko", "zh", "th" };

    /// <summary>
    /// Only effects sent with this strength are played, so a pair of calls (Strong, Medium)
    /// vibrates once.
    /// </summary>
    public static VibrationStrength vibrationStrength = VibrationStrength.Strong;

    public static bool isAsianLanguage()
    {
        string code = galrerel.Language.currentLocale.LanguageCode;
        if (string.IsNullOrEmpty(code))
        {
            return false;
        }
        code = code.ToLower();
        foreach (string language in asianLanguages)
        {
            if (code.StartsWith(language))
            {
                return true;
            }
        }
        return false;
    }

    public static void PlayVibration(int effectId, VibrationStrength strength)
    {
        if (strength == vibrationStrength)
        {
            Handheld.Vibrate();
        }
    }
}
