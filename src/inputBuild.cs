/*
 * Handles touch releases on build-screen buttons, which inputGameProcess forwards while the game
 * is in the Build state. A choice button starts a new firework numbered by the last character of
 * its name. The tick button finishes building and the back button cancels it, and both then report
 * to gameControl. Each action plays a UI sound. Down and move touches do nothing here.
 */
using UnityEngine;

public class inputBuild : MonoBehaviour
{
	public gameController gameControl;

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
		if (trans.name.Contains ("button_choice_"))
		{
			// Only the final character is parsed, so "button_choice_3" gives 3; a name that does
			// not end in a digit makes int.Parse throw.
			string tStrNum = trans.name.Substring(trans.name.Length - 1);
			int tNum = int.Parse (tStrNum);
			buildController.Instance.newFirework (tNum);
			
			gameControl.hideChoiceButtons ();
			
			soundManager.Instance.PlaySoundAndForget ("ui_med",1,1,0);
		}
		
		if (trans.name == "button_tick")
		{
			buildController.Instance.finishedBuilding ();
			gameControl.pressedFinishedBuilding ();
			
			soundManager.Instance.PlaySoundAndForget ("ui_high",1,1,0);
		}
		
		if (trans.name == "button_back")
		{
			buildController.Instance.cancelBuilding ();
			gameControl.pressedFinishedBuilding ();
			
			soundManager.Instance.PlaySoundAndForget ("ui_low",1,1,0);
		}
	}
	
	public void touchableUp (Transform trans)
	{
		// Reacts only to objects whose parent's name contains "firework".
		if (trans.parent.name.Contains ("firework"))
		{
			buildController.Instance.fireworkOuch ();
		}
	}
}
