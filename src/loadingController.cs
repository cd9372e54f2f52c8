/*
 * Loads the scene named under the PlayerPrefs key "sceneToLoad" asynchronously, and hides the
 * animated object when that scene is the menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class loadingController : MonoBehaviour {
    public GameObject animatedObject;

    void Start () {
        var sceneName = PlayerPrefs.GetString("sceneToLoad");
        if (sceneName == "sceneMenu" && animatedObject) {
            animatedObject.SetActive(false);
        }
        StartCoroutine (loadLevel(sceneName) );
    }

    IEnumerator loadLevel(string sceneName) {
       
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        // Yielding once per frame until the load finishes keeps this scene updating while the next
        // one loads.
        while (!async.isDone) {
            yield return 0;
        }
    }
}
