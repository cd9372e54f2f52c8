/*
 * Shows the more-apps and for-parents buttons only when the network is verified and appSettings
 * allows them. It opens their pages either in a webView child it creates or in the external
 * browser. The for-parents page and any link passed to goUrlAfterParentGate first go through
 * parentGate, which reports back through gateSuccess or gateFailure; urlToOpen and
 * toOpenUrlOutsideWebview carry the choice across that wait. While a page is open in the web view,
 * music is paused and master volume is zero until closeUrl restores both.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class crossPromo : MonoBehaviour {

    public static crossPromo Instance { get; private set; }

    public GameObject buttonMoreApps;
    public GameObject buttonForParents;
    /// <summary>
    /// Shown and hidden together by showButtonsMenu and hideButtonsMenu; null entries are skipped.
    /// </summary>
    public GameObject[] objectsHideWhenUrlOpen;

    private webView myWebView;

    private string urlToOpen = string.Empty;

    private bool parentGateShowing;
    /// <summary>
    /// Chooses where urlToOpen goes once the gate passes: the system browser if true, the web view
    /// if false.
    /// </summary>
    private bool toOpenUrlOutsideWebview;

    /// <summary>
    /// True from opening a page in the web view until closeUrl. It pauses the network checks and
    /// blocks a second clickedMoreApps.
    /// </summary>
    private bool urlOpen;

    private bool netVerified;
    /// <summary>
    /// Measured in Time.timeSinceLevelLoad, the same clock Update compares against.
    /// </summary>
    private float timeLastNetVerifiedCheck;

    private string urlForParents;
    private string urlMoreApps;
    private string urlFanClub;

    private bool doneFirstCheck;


    private void Awake() {
        if(Instance != null && Instance != this) {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
    }

    void Start () {
        // Builds the links from appSettings, so appSettings.Instance must already be set by its
        // Awake.
        setupUrls();
        // setup webView
        GameObject _ob = new GameObject("webview");
        if(_ob) {
            _ob.transform.parent = this.transform;
            myWebView = _ob.AddComponent<webView>();
        }

    }


    // Update is called once per frame
    void Update() {

        // The first check waits until 1 s after level load, then checks run every 10 s; for
        // example, a check at 1.2 s is followed by one after 11.2 s.
        if(!parentGateShowing && !urlOpen) {
            bool checkNet = false;
            if(!doneFirstCheck) {
                if(Time.timeSinceLevelLoad > 1.0f) {
                    checkNet = true;
                    doneFirstCheck = true;
                }
            }else{
                if(Time.timeSinceLevelLoad - timeLastNetVerifiedCheck > 10.0f) {
                    checkNet = true;
                }
            }
            if(checkNet) {
                timeLastNetVerifiedCheck = Time.timeSinceLevelLoad;

                netVerified = InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified;
                // Buttons turn on only where settings allow; without a verified network both turn
                // off whatever the settings.
                if(netVerified) {
                    if(appSettings.Instance.getAllowCrossPromo()){
                        buttonMoreApps.SetActive(true);
                    }
                    if(appSettings.Instance.getAllowForParents()) {
                        buttonForParents.SetActive(true);
                    }
                }else{
                    buttonMoreApps.SetActive(false);
                    buttonForParents.SetActive(false);
                }
            }

        }
    }

    /// <summary>
    /// Opens straight into the web view without the parent gate; ignored while a page is already
    /// open.
    /// </summary>
    public void clickedMoreApps() {

        if(!urlOpen) {
            urlToOpen = urlMoreApps;
            toOpenUrlOutsideWebview = false;
            if(myWebView) {
                myWebView.openWebView(urlToOpen);
            }
            urlOpen = true;
            hideButtonsMenu();

            soundManager.Instance.pauseMusic();
            soundManager.Instance.setMasterVolumeLevel(0);
        }
    }

    /// <summary>
    /// The page opens in the web view only after gateSuccess.
    /// </summary>
    public void clickedParents() {
        urlToOpen = urlForParents;
        toOpenUrlOutsideWebview = false;
        showParentGate();
    }

    public void clickedFanClub() {
    }

    /// <summary>
    /// After the gate passes, this URL opens in the system browser instead of the web view.
    /// </summary>
    public void goUrlAfterParentGate(string url) {
        urlToOpen = url;
        toOpenUrlOutsideWebview = true;
        showParentGate();
    }

    /// <summary>
    /// Opens at once, with no gate.
    /// </summary>
    public void goExternalLink(string url) {
        Application.OpenURL(url);
    }

    /// <summary>
    /// An external link brings the menu back straight away because nothing stays open in the app. A
    /// web view link keeps the menu hidden and silences audio until closeUrl.
    /// </summary>
    public void gateSuccess() {
        hideParentGateSuccess();
        if(toOpenUrlOutsideWebview) {
            Application.OpenURL(urlToOpen);
            showButtonsMenu();
        }else{
            if(myWebView) {
                myWebView.openWebView(urlToOpen);
            }
            urlOpen = true;
            soundManager.Instance.pauseMusic();
            soundManager.Instance.setMasterVolumeLevel(0);
        }
    }

    public void gateFailure() {
        hideParentGateFail();
    }

    public bool getIsShowingGate() {
        return parentGateShowing;
    }

    public bool getIsShowingUrl() {
        return urlOpen;
    }

    public bool getShouldSwipeLeft() {
        return parentGate.Instance.getShouldSwipeLeft();
    }

    /// <summary>
    /// Undoes what opening a web view page did: menu back, volume to 1, back sound, music resumed.
    /// </summary>
    public void closeUrl() {
        urlOpen = false;
        showButtonsMenu();
        soundManager.Instance.setMasterVolumeLevel(1);
        soundManager.Instance.PlaySoundAndForget("ui_back");
        soundManager.Instance.playMusic();

    }

    /// <summary>
    /// The platform label stays "ios" for any store other than Google, Amazon or Clevertouch. Each
    /// link gets query parameters for campaign, platform, app identifier, version and text
    /// language.
    /// </summary>
    private void setupUrls() {
        string thisAppCustomUrl = appSettings.Instance.thisAppCustomUrl;
        string appVersion = appSettings.Instance.thisAppVersion;
        string language = appSettings.Instance.getLanguageText();
        string platform = "ios"; // ios googleplay amazon clevertouch
        if(appSettings.Instance.myPlatformStore == PlatformStore.Google) {
            platform = "googleplay";
        }else if(appSettings.Instance.myPlatformStore == PlatformStore.Amazon) {
            platform = "amazon";
        }else if(appSettings.Instance.myPlatformStore == PlatformStore.Clevertouch) {
            platform = "clevertouch";
        }
        urlMoreApps = "http://data.britevio.example/02/"+platform+"/moreapps.htm";
        urlForParents = "http://data.britevio.example/02/"+platform+"/"+thisAppCustomUrl+".htm";
        urlFanClub = "http://data.britevio.example/02/fanclub/";
        urlMoreApps += "?utm_campaign=crosspromo&utm_medium="+platform+"&utm_source="+thisAppCustomUrl+"&version="+appVersion+"&lang="+language;
        urlForParents += "?utm_campaign=forparents&utm_medium="+platform+"&utm_source="+thisAppCustomUrl+"&version="+appVersion+"&lang="+language;
        urlFanClub += "?utm_campaign=fanclub&utm_medium="+platform+"&utm_source="+thisAppCustomUrl+"&version="+appVersion+"&lang="+language;
    }

    /// <summary>
    /// The menu stays hidden while the gate is up; hideParentGateFail shows it again, and on
    /// success gateSuccess decides.
    /// </summary>
    private void showParentGate() {

        parentGate.Instance.showGate();
        parentGateShowing = true;
        hideButtonsMenu();
    }

    private void hideParentGateSuccess() {
        parentGate.Instance.hideGateSuccess();
        parentGateShowing = false;
    }

    private void hideParentGateFail() {
        // Volume is set to 1 before the error sound, so the sound plays at full master volume.
        soundManager.Instance.setMasterVolumeLevel(1);
        soundManager.Instance.PlaySoundAndForget("ui_error");
        parentGate.Instance.hideGateFail();
        parentGateShowing = false;
        showButtonsMenu();
        soundManager.Instance.playMusic();
    }


    private void showButtonsMenu() {
        for(int i=0;i<objectsHideWhenUrlOpen.Length;i++) {
            if(objectsHideWhenUrlOpen[i]!=null) {
                objectsHideWhenUrlOpen[i].SetActive(true);
            }
        }
    }

    private void hideButtonsMenu() {
        for(int i=0;i<objectsHideWhenUrlOpen.Length;i++) {
            if(objectsHideWhenUrlOpen[i]!=null) {
                objectsHideWhenUrlOpen[i].SetActive(false);
            }
        }
    }

}
