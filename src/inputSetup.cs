/*
 * Handles releases on setup-screen buttons, and only while the game is in Setup. An add button
 * resets building, selects the storage slot named by its last digit and tells gameControl. The
 * display button starts the show, and a delete button removes the firework in its numbered slot.
 * Down and move touches do nothing.
 */
using UnityEngine;

public class inputSetup : MonoBehaviour
{
	public gameController gameControl;
	public setupController setupControl;

	// Use this for initialization
	void Start ()
	{
	}
	
	public void touchedDownGui (Transform trans, Vector2 pos, int touchId)
	{
	}
	
	public void touchedMovedGui (Transform trans, Vector2 pos, int touchId)
	{
	}
	
	public void touchedUpGui (Transform trans, Vector2 pos, int touchId)
	{
		if (gameControl.myGameState == gameController.gameState.Setup)
		{
			if (trans.name.Contains ("button_add_"))
			{
				// Only the last character is parsed, so slot numbers run from 0 to 9.
				string tStrNum = trans.name.Substring(trans.name.Length - 1);
				int tNum = int.Parse (tStrNum);
				buildController.Instance.resetBuilding ();
				buildController.Instance.setStorageSlot (tNum);
				
				soundManager.Instance.PlaySoundAndForget ("ui_high",1,1,0);
				
				gameControl.pressedAddFirework ();
			}
			
			if (trans.name == "button_display")
			{
				soundManager.Instance.PlaySoundAndForget ("ui_high",1,1,0);
				gameControl.pressedDisplay ();
			}
			
			if (trans.name.Contains ("button_delete_"))
			{
				string tStrNum = trans.name.Substring(trans.name.Length - 1);
				int tNum = int.Parse (tStrNum);
				setupControl.deleteFirework (tNum);
			}
		}
	}
	
	public void touchableUp (Transform trans)
	{
		setupControl.touchableUp (trans);
	}
}
