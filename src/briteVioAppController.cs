using UnityEngine;

/// <summary>
/// Every query returns a fixed default: an empty language string and false for each check.
/// </summary>
public class briteVioAppController : MonoBehaviour 
{
    public static string getLanguage()
    {
        string language = string.Empty; 
        return language;
    }


    public static bool canOpenApp(string scheme)
    {
        bool success = false;
        return success;
    }

    public static bool isGuidedAccessEnabled()
    {
        bool success = false;
        return success;
    }

    public static bool SetAudioCategoryPlayback()
    {
        bool success = false;
        return success;
    }
}
