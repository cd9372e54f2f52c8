/*
 * Receives animation event calls and forwards sound and custom-function requests up the hierarchy
 * with SendMessageUpwards for a parent to handle, and restarts particle objects by index.
 */
using UnityEngine;

public class animEvents : MonoBehaviour {
	
	//calls to attach audio Files/SFX to animations
	public GameObject[] particleObjects;
	public bool allowSoundPlaying = true;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void playSound(string tname)
	{
		if(allowSoundPlaying){
			}
	}
	
	public void playSoundOnRoot(string tname)
	{
		SendMessageUpwards("playSoundOnParent", tname, SendMessageOptions.DontRequireReceiver);	
	}
	
	
	
	public void stopSound(string tname)
	{
	}
		
	
	
	//particle experiments
	public void enableParticles(int n)
	{
		if(particleObjects.Length<1){return;}
	
		// n is 1-based, so 1 selects element 0, and 0 or negative values also fall back to element
		// 0.
		n--;
		
		if(n<0){n=0;}
		
		// Deactivating first makes the object restart even if it was already active.
		particleObjects[n].SetActive(false);
		particleObjects[n].SetActive(true);
		
		SendMessageUpwards("customAnimFunctionParent", "enableParticles", SendMessageOptions.DontRequireReceiver);	 
			
	}
	
	
	public void showMouth(int n)
	{
	}
	
	public void disableParticles(int n)
	{

	}

	public void openEyes()
	{
	}
	public void closeEyes()
	{
	}
	
	
		//for passing custom function calls (like for autorotate etc)
	public void customAnimFunction(string val)
	{
        SendMessageUpwards("customAnimFunctionParent", val, SendMessageOptions.DontRequireReceiver);	 
	}
		
}
