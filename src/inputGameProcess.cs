/*
 * Routes GUI touches by gameControl.myGameState: Display touches go to inputDisplay, Setup
 * releases go to inputSetup, and Build releases go to inputBuild. In Setup and Build a touched
 * button is scaled to 1.2 until release. guiActive records the button that each touch id enlarged,
 * so notTouchingGui can restore it when a finger slides off without a release. Start allocates
 * guiActive and the scale vectors, so it must run before any touch arrives.
 */
using UnityEngine;

public class inputGameProcess : MonoBehaviour
{
	public gameController gameControl;
	public displayController displayControl;
	public sceneController sceneControl;
	public inputBuild inputBuildScript;
	public inputDisplay inputDisplayScript;
	public inputSetup inputSetupScript;
	
	private Vector3 scaleBig;
	private Vector3 scaleNormal;
	
	public Transform[] guiActive;
	
	// Use this for initialization
	void Start ()
	{
		scaleBig = new Vector3 (1.2f,1.2f,1.2f);
		scaleNormal = new Vector3 (1,1,1);
		
		// Indexed by touchId, so touch ids must be 0 to 9.
		guiActive = new Transform[10];
	}
	
	public void touchedDownGui (Transform trans, Vector2 pos, int touchId)
	{
		if (gameControl.myGameState == gameController.gameState.Display && inputDisplayScript)
		{
			inputDisplayScript.touchedDownGui (trans, pos, touchId);
		}
		
		if (gameControl.myGameState == gameController.gameState.Setup || gameControl.myGameState == gameController.gameState.Build)
		{
			trans.localScale = scaleBig;
			// Remembered so notTouchingGui can shrink this button back if the touch leaves it.
			guiActive[touchId] = trans;
		}
	}
	
	public void touchedMovedGui (Transform trans, Vector2 pos, int touchId)
	{
		if (gameControl.myGameState == gameController.gameState.Display && inputDisplayScript)
		{
			inputDisplayScript.touchedMovedGui (trans, pos, touchId);
		}
	}
	
	public void touchedUpGui (Transform trans, Vector2 pos, int touchId)
	{
		// Scale is restored before dispatch. Each later block reads myGameState again, so a
		// handler that changes the state can let a later block handle the same release.
		if (gameControl.myGameState == gameController.gameState.Setup || gameControl.myGameState == gameController.gameState.Build)
		{
			trans.localScale = scaleNormal;
			guiActive[touchId] = null;
		}
		
		if (gameControl.myGameState == gameController.gameState.Setup)
		{
			if (inputSetupScript)
			{
				inputSetupScript.touchedUpGui (trans, pos, touchId);
			}
			
			// Home is checked alongside inputSetup, so a button named button_home goes to both.
			if (trans.name == "button_home")
			{
				sceneControl.pressedHome ();
				soundManager.Instance.PlaySoundAndForget ("ui_low",1,1,0);
			}
		}
		
		if (gameControl.myGameState == gameController.gameState.Build && inputBuildScript)
		{
			inputBuildScript.touchedUpGui (trans, pos, touchId);
		}
		
		if (gameControl.myGameState == gameController.gameState.Display && inputDisplayScript)
		{
			inputDisplayScript.touchedUpGui (trans, pos, touchId);
		}
	}
	
	public void notTouchingGui (int touchId)
	{
		// Transform's implicit bool check skips empty slots and destroyed objects.
		if (guiActive[touchId])
		{
			guiActive[touchId].localScale = scaleNormal;
			guiActive[touchId] = null;
		}
	}
	
	public void pressedHardwareBack ()
	{
		if (sceneControl)
		{
			sceneControl.pressedHardwareBack ();
		}
	}
	
	public void touchableDown (Transform trans)
	{
	}
	
	public void touchableUp (Transform trans)
	{
		if (gameControl.myGameState == gameController.gameState.Build && inputBuildScript)
		{
			inputBuildScript.touchableUp (trans);
		}
		
		if (gameControl.myGameState == gameController.gameState.Setup && inputSetupScript)
		{
			inputSetupScript.touchableUp (trans);
		}
	}
}
