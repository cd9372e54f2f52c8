/*
 * Switches between the menu and game scenes through a loading scene, driven by button presses and
 * a camera fade. Start records the active scene name, which each press handler checks so that it
 * acts only in its own scene. A handler stores which button was pressed and starts the fade, and
 * finishedTransition later reads that stored type to choose the next step. Play and home both
 * write the target scene to PlayerPrefs and then load the loading scene.
 */
using UnityEngine;

public class sceneController : MonoBehaviour
{
    public GameObject cameraScene;
    public cameraAnimator camAnimScript;

    private int sceneNum;
    /// <summary>
    /// Set once in Start, so press handlers called before Start find no match and do nothing.
    /// </summary>
    private string sceneName;

    //Buttons:
    public Transform buttonHome, buttonHomeTwo, buttonWalk;
    public bool buttonHomePressedOnce;
    public enum buttonClickedType { start, play, moreapps, home ,camera}
    private bool haveFadedIn;
    /// <summary>
    /// Holds the last pressed button until finishedTransition reads it.
    /// </summary>
    public buttonClickedType buttonType;
    private float timePressedHome;

    void Start()
    {
        if (cameraScene != null)
        {
            camAnimScript = cameraScene.GetComponent<cameraAnimator>();
        }
        //SceneController:
        sceneName = Application.loadedLevelName;

        if (sceneName == "sceneMenu")
        {
            soundManager.Instance.playMusic();

            buttonType = buttonClickedType.start;
        }
        if (sceneName == "sceneGame")
        {
            float now = Time.realtimeSinceStartup;
            float startLoading = PlayerPrefs.GetFloat("loadTimeStart");
            float totalLoadTime = now - startLoading;
            int load = (int)totalLoadTime;
        }

        // The first home button is shown and the second hidden on every scene start.
        buttonHomePressedOnce = false;

        if (buttonHome != null)
        {
            buttonHome.gameObject.SetActive(true);
        }
        if (buttonHomeTwo != null)
        {
            buttonHomeTwo.gameObject.SetActive(false);
        }
    }
   
    void Update () 
    {
    }
   
    public void pressedPlay()
    {
        if (sceneName == "sceneMenu")
        {
            buttonType = buttonClickedType.play;
            if (camAnimScript != null)
            {
                camAnimScript.setOverlayColour(Color.black);
                camAnimScript.FadeOut(true);
            }
        }
    }
    public void pressedCamera()
    {
        buttonType = buttonClickedType.camera;

    }
    public void pressedHome()
    {
        if (sceneName == "sceneGame")
        {

            timePressedHome = Time.timeSinceLevelLoad;

            buttonType = buttonClickedType.home;
            if (camAnimScript != null)
            {
                camAnimScript.FadeOut(true);
            }
        }
    }
    public void pressedHardwareBack()
    {
        // The flag is set even when pressedHome ignores the press outside the game scene.
        buttonHomePressedOnce = true;
        pressedHome();
    }
    public void pressedGo()
    {
    }

    public void finishedTransition()
    {
        // Only play and home lead anywhere; start, moreapps and camera end the transition with no
        // scene change.
        switch (buttonType)
        {
            case buttonClickedType.play:
                goPlay();
                break;

            case buttonClickedType.moreapps:

                break;

            case buttonClickedType.home:
                goHome();
                break;

            case buttonClickedType.camera:
                break;
        }
    }

    void goPlay()
    {
        soundManager.Instance.stopMusic();
        PlayerPrefs.SetString("sceneToLoad", "sceneGame");
        // The game scene's Start subtracts this stored time from the current real time.
        PlayerPrefs.SetFloat("loadTimeStart", Time.realtimeSinceStartup);
        Application.LoadLevel("sceneLoading");

    }
    void goCamera()
    {


    }
    void goHome()
    {
        PlayerPrefs.SetString("sceneToLoad", "sceneMenu");
        Application.LoadLevel("sceneLoading");

    }

}
