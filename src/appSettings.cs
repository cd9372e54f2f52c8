/*
 * Keeps app-wide settings in one object that survives scene loads. It fixes the platform and
 * store, reads the device locale, maps it to a device language and a supported text language,
 * counts launches, remembers the first installed version, and restores dietary preferences from
 * PlayerPrefs. All of this runs once in Awake, in a fixed order, because picking the text language
 * needs the allowed list filled and the locale read first. Other components read the results
 * through the static Instance and its getters, and the vegetarian and vegan setters write straight
 * back to PlayerPrefs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DarkTonic.MasterAudio;

public class appSettings : MonoBehaviour {

    [Header("SET")]
    public PlatformOS myPlatformOS;
    public PlatformStore myPlatformStore;
    /// <summary>
    /// Used by crossPromo as a path segment and as the utm_source value when it builds its links.
    /// </summary>
    public string thisAppCustomUrl;
    public string thisAppVersion;

    [Header("DEBUG")]
    [SerializeField]
    private string versionInstall;
    [SerializeField]
    private int appRuns;
    /// <summary>
    /// Locale as the device reports it, before lowercasing and mapping.
    /// </summary>
    private string rawLanguageDevice;
    /// <summary>
    /// Mapped form of the locale, such as "zh-hans", "pt-br" or "fr".
    /// </summary>
    private string languageDevice;
    /// <summary>
    /// Form used for text, always an entry of textLanguagesAllowed or "en".
    /// </summary>
    private string languageText;
    private string platformString;
    private List<string> textLanguagesAllowed;
    private List<string> deviceLanguagesAllowed;

    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject.
    /// </summary>
    public static appSettings Instance { get; private set; }

    private bool userVegetarian;
    private bool userVegan;

    private bool allowCrossPromo = true;
    private bool allowForParents = true;

    private void Awake() {
        // A second copy, for example one placed in a scene loaded later, removes itself so the
        // persisted one keeps its state.
        if(Instance != null && Instance != this) {
            Destroy(this.gameObject);
            return;
        }

       
        Instance = this;
        DontDestroyOnLoad(this.gameObject);

        // Turns off all Debug logging through the default Unity logger for the rest of the run.
        Debug.unityLogger.logEnabled = false;

        rawLanguageDevice = "en";
        
        textLanguagesAllowed = new List<string>();
        deviceLanguagesAllowed = new List<string>();

        // The OS is always forced to Android whatever the Inspector says, while the store keeps
        // its Inspector value unless it is None, which becomes Google.
        myPlatformOS = PlatformOS.Android;
        if (myPlatformStore == PlatformStore.None)
        {
            myPlatformStore = PlatformStore.Google;
        }
        // platformString follows the store; any other store value leaves it null.
        if(myPlatformStore == PlatformStore.Google) {
            platformString = "google";
        }
        if(myPlatformStore == PlatformStore.Amazon) {
            platformString = "amazon";
        }
        if(myPlatformStore == PlatformStore.Clevertouch) {
            platformString = "clevertouch";
        }

        // Must run before processDeviceLanguage, which lowercases and maps this value.
        rawLanguageDevice = GetAndroidLanguage();

        // The allowed list and languageDevice must both be ready before pickTextLanguage compares
        // them.
        setupAllowedLanguages();
        processDeviceLanguage();
        pickTextLanguage();
        
        logHistory();
        checkUserOptions();

        // Set to 1 on every launch.
        PlayerPrefs.SetInt("menuFirstTimeRun", 1);

    }


    /// <summary>
    /// Asks java.util.Locale.getDefault() for its language code through the Android Java bridge;
    /// any exception from these calls yields "en".
    /// </summary>
    public static string GetAndroidLanguage()
    {
        try
        {
            AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
            string currentLanguage = obj_Locale.Call<string>("getLanguage");

            return currentLanguage;
        }
        catch (Exception)
        {
            return "en";
        }
    }

    public void getAllowSound() {

    }

    public string getLanguageText() {
        return languageText;
    }
    public string getLanguageDevice() {
        return languageDevice;
    }   
    
    public void logSettingsAnalytics() {

    }

    public bool getAllowCrossPromo() {
        return allowCrossPromo;
    }

    public bool getAllowForParents() {
        return allowForParents;
    }

    /// <summary>
    /// Each setter persists both flags at once through storeUserOptions.
    /// </summary>
    public void setUserVegetarian(bool b)
    {
        userVegetarian = b;
        storeUserOptions();
    }
    public void setUserVegan(bool b)
    {
        userVegan = b;
        storeUserOptions();
    }
    public bool getUserVegetarian()
    {
        return userVegetarian;
    }
    public bool getUserVegan()
    {
        return userVegan;
    }
    /// <summary>
    /// Any nonzero stored value reads as true and a missing key reads as false. userVegan is
    /// assigned directly first, then the vegetarian branch calls setUserVegetarian, whose
    /// storeUserOptions writes both keys. That order is needed so the restored vegan value is the
    /// one written, and after startup both keys always exist.
    /// </summary>
    private void checkUserOptions()
    {
        // checks to see if playerprefs are set
        if(PlayerPrefs.HasKey("userVegan"))
        {
            int storedValue = PlayerPrefs.GetInt("userVegan");
            if (storedValue == 0)
            {
                userVegan = false;
            }
            else
            {
                userVegan = true;
            }
        }
        else
        {
            userVegan = false;
        }
        
        if (PlayerPrefs.HasKey("userVegetarian"))
        {
            int storedValue = PlayerPrefs.GetInt("userVegetarian");
            if (storedValue == 0)
            {
                setUserVegetarian(false);
            }
            else
            {
                setUserVegetarian(true);
            }
        }
        else
        {
            setUserVegetarian(false);
        }
    }
    /// <summary>
    /// The flags are stored as 0 or 1 ints because PlayerPrefs has no bool type.
    /// </summary>
    private void storeUserOptions()
    {
        int veganValue = 0;
        int vegetarianValue = 0;
        if (userVegan)
        {
            veganValue = 1;
        }
        if(userVegetarian)
        {
            vegetarianValue = 1;
        }
        PlayerPrefs.SetInt("userVegan", veganValue);
        PlayerPrefs.SetInt("userVegetarian", vegetarianValue);
    }

    /// <summary>
    /// versionNow is overwritten on every launch. Example: if earlier runs stored appRuns 3, this
    /// launch stores 4.
    /// </summary>
    private void logHistory() {

        if(PlayerPrefs.HasKey("versionInstall")) {
            versionInstall = PlayerPrefs.GetString("versionInstall");
        }else{
            versionInstall = thisAppVersion;
            PlayerPrefs.SetString("versionInstall", versionInstall);
        }
        PlayerPrefs.SetString("versionNow", thisAppVersion);

        if(PlayerPrefs.HasKey("appRuns")) {
            appRuns = PlayerPrefs.GetInt("appRuns");
            appRuns = appRuns + 1;
        }else{
            appRuns = 1;
        }
        PlayerPrefs.SetInt("appRuns", appRuns);

    }

    /// <summary>
    /// pickTextLanguage needs exact matches here, so "pt-br" and both Chinese scripts have their
    /// own entries.
    /// </summary>
    private void setupAllowedLanguages() {
        textLanguagesAllowed.Add("en");
        textLanguagesAllowed.Add("nl");
        textLanguagesAllowed.Add("fr");
        textLanguagesAllowed.Add("de");
        textLanguagesAllowed.Add("it");
        textLanguagesAllowed.Add("ja");
        textLanguagesAllowed.Add("ko");
        textLanguagesAllowed.Add("pt");
        textLanguagesAllowed.Add("pt-br");
        textLanguagesAllowed.Add("ru");
        textLanguagesAllowed.Add("zh-hans");
        textLanguagesAllowed.Add("es");
        textLanguagesAllowed.Add("sv");
        textLanguagesAllowed.Add("zh-hant");
    }

    /// <summary>
    /// Lowercases the raw locale and reduces it to a device language. Chinese is split by script:
    /// "zh-cn" or a bare "zh" gives "zh-hans", and "zh-tw" or "zh-hk" gives "zh-hant". Other zh
    /// codes are searched for a script tag, and a zh code with neither tag keeps its full raw form.
    /// Everything else is cut to two letters, for example "fr-ca" becomes "fr".
    /// </summary>
    private void processDeviceLanguage() {

        rawLanguageDevice = rawLanguageDevice.ToLower();
        string thisdeviceSystemLanguage = rawLanguageDevice;
        string languageSmall = rawLanguageDevice.Substring(0,2);



        if(languageSmall=="zh") {
            bool isSetAlready = false;
            if(rawLanguageDevice=="zh-cn" || rawLanguageDevice=="zh") {
                thisdeviceSystemLanguage = "zh-hans";
                isSetAlready = true;
            }else if(rawLanguageDevice=="zh-tw" || rawLanguageDevice=="zh-hk") {
                thisdeviceSystemLanguage = "zh-hant";
                isSetAlready = true;
            }
            if(!isSetAlready) {
                if(rawLanguageDevice.Contains("zh-hans")) {
                    thisdeviceSystemLanguage = "zh-hans";
                }else if(rawLanguageDevice.Contains("zh-hant")) {
                    thisdeviceSystemLanguage = "zh-hant";
                }
            }
        }else if(rawLanguageDevice=="en-us" || rawLanguageDevice=="en-au" || rawLanguageDevice=="en-gb" || rawLanguageDevice=="pt-br") {
            thisdeviceSystemLanguage = rawLanguageDevice;
        }else{
            thisdeviceSystemLanguage = languageSmall;
        }
        languageDevice = thisdeviceSystemLanguage;
    }

    /// <summary>
    /// Example: "en-gb" has no entry, so the text stays "en"; "zh-hant" matches and is used.
    /// </summary>
    private void pickTextLanguage() {
        languageText = "en"; // default
        for(int i=0;i<textLanguagesAllowed.Count;i++) {
            if(languageDevice==textLanguagesAllowed[i]) {
                languageText = languageDevice;
            }
        }
    }

}
