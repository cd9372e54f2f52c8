/*
 * Keeps one instance alive across scene loads for event logging and limits Unity Analytics user
 * tracking at startup; callers reach it through Instance, which is set in Awake.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class appAnalytics : MonoBehaviour {

    public static appAnalytics Instance { get; private set; }

    private string[] paramsString;

    private void Awake() {
        // A later duplicate destroys its own object, so the first instance stays registered.
        if(Instance != null && Instance != this) {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(this.gameObject);

        paramsString = new string[1];

        UnityEngine.Analytics.Analytics.limitUserTracking = true;

    }

    public void logEvent(string thisEvent) {
    }

    public void logEventWithParams(string thisEvent, string[] thisParams) {
    }

    public void logEventWithInt(string thisEvent, int myInt) {
    }

    public void logEventWithString(string thisEvent, string myString) {
    }

}
