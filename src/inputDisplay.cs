/*
 * Turns display-screen GUI touches into launches: a down, move or up event over button_store_1 to
 * button_store_5 calls displayControl.launchButtonDown with that number, so every move or
 * stationary event fires it again while a finger stays on the button. Releasing over button_back2
 * ends the display through gameControl.
 */
using UnityEngine;

public class inputDisplay : MonoBehaviour
{
	public gameController gameControl;
	public displayController displayControl;

	// Use this for initialization
	void Start ()
	{
	}
	
	public void touchedDownGui (Transform trans, Vector2 pos, int touchId)
	{
		pressingButton (trans.name);
	}
	
	public void touchedMovedGui (Transform trans, Vector2 pos, int touchId)
	{
		pressingButton (trans.name);
	}
	
	public void touchedUpGui (Transform trans, Vector2 pos, int touchId)
	{
		if (trans.name == "button_back2")
		{
			soundManager.Instance.PlaySoundAndForget ("ui_low",1,1,0);
			gameControl.pressedEndDisplay ();
		}
		
		// A release also counts as a press, so a single tap calls launchButtonDown on both down
		// and up.
		pressingButton (trans.name);
	}
	
	void pressingButton (string name)
	{
		if (name == "button_store_1")
		{
			displayControl.launchButtonDown (1);
		}
		
		if (name == "button_store_2")
		{
			displayControl.launchButtonDown (2);
		}
		
		if (name == "button_store_3")
		{
			displayControl.launchButtonDown (3);
		}
		
		if (name == "button_store_4")
		{
			displayControl.launchButtonDown (4);
		}
		
		if (name == "button_store_5")
		{
			displayControl.launchButtonDown (5);
		}
	}
}
