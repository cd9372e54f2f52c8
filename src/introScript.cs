/*
 * Picks an intro video from the screen's shape and a tk2d sprite platform from its width. After
 * half a second it plays the video full screen and then loads the menu scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class introScript : MonoBehaviour
{
	private bool startedVideo;
	private string videoFile;
	private float startWaitTime;
	private string tkPlatform;
	private string deviceName;
	// Use this for initialization
	void Start ()
	{
		Application.targetFrameRate = 30;
		startWaitTime = 0.5f;
		startedVideo = false;
		videoFile = "1024.mp4";
		tkPlatform = "1x";
	
		// A ratio above 1.4 selects the wide video: 1136×640 gives about 1.78 and picks
		// "1920.mp4", while 1024×768 gives about 1.33 and keeps "1024.mp4".
		var screenRatio = (float)Screen.width / Screen.height;
		if(screenRatio > 1.4f){
			//16:9 iPhone
			videoFile = "1920.mp4";
		}

		var screenW = Screen.width;
		// Widths of 1100 pixels or more switch tk2d to the "2x" platform.
		if(screenW < 1100){
			//normal res

		}else{
			//retina
			tkPlatform = "2x";

		}
		tk2dSystem.CurrentPlatform = tkPlatform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The startedVideo flag makes the video start only once, on the first frame after
		// startWaitTime.
		if(Time.timeSinceLevelLoad > startWaitTime && startedVideo == false){
			PlayVideo(videoFile);
			startedVideo = true;
		}
	}
	private void PlayVideo(string videoPath){
		StartCoroutine(PlayVideoCoroutine(videoPath));
	}
	protected IEnumerator PlayVideoCoroutine(string videoPath
	                                         )
	{
		Handheld.PlayFullScreenMovie(videoPath, Color.white, FullScreenMovieControlMode.Hidden);
		// Waits until the end of the frame after the movie call before loading the menu.
		yield return new WaitForEndOfFrame();
		SceneManager.LoadScene("sceneMenu");
	}
}
