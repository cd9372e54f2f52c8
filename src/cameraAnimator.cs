/*
 * Fades a full-screen overlay sprite to and from a colour. FadeIn and FadeOut set a start alpha
 * and a target, then Update steps myAlpha toward the target each frame and writes it to the
 * sprite. finishedFade snaps the alpha, hides the overlay unless it is opaque, and can notify the
 * scene controller. In the menu scene a fade-in from black starts automatically.
 */
using UnityEngine;

public class cameraAnimator : MonoBehaviour {

	public GameObject overlayObject;
	public Color myColour=Color.white;
	private tk2dBaseSprite overlaySprite;
	public float myAlpha=1.0f;
	public float myTargetAlpha=1.0f;
	public sceneController sceneControlScript;
	
	private Transform myTransform;
	private Vector3 originalCamPos;
	
	private Vector3 shakeMagnitude;
	
	private float timeFadeInCalled;
	
	private bool fadedInStart;
	
	private string sceneName;
	private bool autoFadeIn;

	private bool doCallback;
	
	
	// Use this for initialization
	void Start () {
		myTransform=transform;
		originalCamPos=myTransform.position;
		
		if(overlayObject){
			overlaySprite=overlayObject.GetComponent<tk2dBaseSprite>();			
		}
		
		shakeMagnitude=new Vector3(0.03f, 0.03f, 0);
		myColour=Color.white;
		myAlpha=1.0f;
			
		fadedInStart=false;
		
		sceneName=Application.loadedLevelName;

		if(sceneName=="sceneMenu"){
			autoFadeIn=true;
		    setOverlayColour(Color.black);
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
		float tsll=Time.timeSinceLevelLoad;
		
		//we must call this after a slight delay, or it will fade the loadingScreen in (not what we want!)
		if(autoFadeIn && !fadedInStart && tsll>0.9f)
		{
			FadeIn(true);
			fadedInStart=true;
			
			
		}
		
		
		
		
		if(myAlpha!=myTargetAlpha)
		{
			if(myAlpha>myTargetAlpha)
			{
				
				// A fade-in holds the overlay for half a second after FadeIn, then drops 0.08 per
				// frame, so from 1 it passes below 0 on the thirteenth step.
				if(tsll-timeFadeInCalled>0.5f)
				{
					myAlpha-=0.08f;
					if(myAlpha<myTargetAlpha)
					{
						finishedFade();
					}					
				}

			}
			
			if(myAlpha<myTargetAlpha)
			{
				// A fade-out has no delay and rises 0.04 per frame, taking about 25 frames from 0
				// to 1, since steps are not scaled by frame time.
				myAlpha+=0.04f;
				if(myAlpha>myTargetAlpha)
				{
					finishedFade();
				}
	
			}
			
			
			updateSpriteAlpha();	
			
		}

		
	}

	public float getAlphaValue(){
		return myAlpha;
	}
	
	
	public void FadeInNoCallback(Color c)
	{
		setOverlayColour(c);
		FadeIn(false);
	}
	public void FadeOutNoCallback(Color c)
	{
		setOverlayColour(c);
		FadeOut(false);
	}
	
	public void setOverlayColour(Color col)
	{
		if(overlaySprite){
			myColour=col;
			overlaySprite.color=col;
		}
	}


	public void setAlphaPublic(float f)
	{
		// Equal current and target values keep Update from animating, so this sets alpha
		// instantly.
		if(f>0 && overlayObject.activeSelf==false){
			overlayObject.SetActive(true);
		}
		
		myAlpha=f;
		myTargetAlpha=f;
		
		
		updateSpriteAlpha();
	}
	
	
	
	public void FadeIn(bool  callback)
	{
		// doCallback is shared by both fades, and the latest call decides whether finishedFade
		// notifies the scene controller.
		doCallback=callback;

		if(overlayObject){
			overlayObject.SetActive(true);
		}
		
		
		myAlpha=1;
		myTargetAlpha=0;
		
		timeFadeInCalled=Time.timeSinceLevelLoad;
		
		updateSpriteAlpha();
	}
		
	public void FadeOut(bool callback)
	{
		
		doCallback=callback;
		
		if(overlayObject){
			overlayObject.SetActive(true);
		}
		
		
		myAlpha=0;
		myTargetAlpha=1;
		
		updateSpriteAlpha();
	}
		
	
	
	public void CameraFlash()
	{
	}
		
	
	public void shake()
	{
	}
	
	
	void updateSpriteAlpha()
	{	
		myColour.a=myAlpha;
		
		if(overlaySprite){
		overlaySprite.color=myColour;
		}
	}
	
	
	void finishedFade()
	{
		myAlpha=myTargetAlpha;
		
		// Only a fully opaque overlay stays active, so a finished fade-out keeps the screen
		// covered while a finished fade-in hides it.
		if(overlayObject && myAlpha<1.0f)
		{
			overlayObject.SetActive(false);
		}
		
		if(doCallback && sceneControlScript){
			sceneControlScript.finishedTransition();
		}
		
	}
	
	
	
		
}
