/*
 * Static platform queries that return fixed values: an empty language, and false for app checks,
 * guided access and the audio category.
 */
using UnityEngine;

public class briteVioAppController : MonoBehaviour 
{
    public static string getLanguage()
    {
        return string.Empty;
    }


    public static bool canOpenApp(string scheme)
    {
        return false;
    }

    public static bool isGuidedAccessEnabled()
    {
        return false;
    }

    public static bool SetAudioCategoryPlayback()
    {
        return false;
    }
}
