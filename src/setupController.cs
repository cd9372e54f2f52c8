using UnityEngine;

/// <summary>
/// Holds the five setup board slots: spawned fireworks, their delete buttons and the display
/// button.
/// </summary>
public class setupController : MonoBehaviour {
	
	// these will need to set be set to the object's spawnpoints so they can be found
	public Transform[] spawnLocations;
	public GameObject buttonDisplay;

	// whether any fireworks have been placed
	private bool haveFireworks = false;						// no fireworks at the start

	private int[] fireworkNumbers;							// which number (out of prefabs) the stored firework variables are
	private bool[] havePlacedFirework;						// keep track of whether firework is set up for display at this spawnpoint
	
	public Transform[] fireworkTransforms;					// transforms for the current fireworks loaded
	public fireworkObject[] fireworkScript;					// scripts for the current fireworks loaded
	
	/// <summary>
	/// Must hold at least five buttons; Start and hideAllDelete index them directly.
	/// </summary>
	public GameObject[] buttonDelete;						// list of delete buttons
	
	private float timeShownDeleteButton;					// to time how long the delete button has been shown for
	private bool bDeleteButtonShowing;						// boolean to track if delete button was showing
	private int whichFireworkToDelete;						// keep track of which firework to delete
	
	private int nFireworks = 5;
	
	// Use this for initialization
	void Start () {
		
		// create variables
		fireworkNumbers = new int[nFireworks];
		havePlacedFirework = new bool[nFireworks];
		fireworkTransforms = new Transform[nFireworks];
		fireworkScript = new fireworkObject[nFireworks];
		
		// set things to default
		for (int i=0; i<nFireworks; i++) {
			// -1 marks an empty slot since 0 is a valid prefab index.
			fireworkNumbers[i] = -1;							// use -1 to mean not placed
			havePlacedFirework[i] = false;	
			
			// hide all the delete buttons
			buttonDelete[i].SetActive(false);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// check if should hide delete button
		if (bDeleteButtonShowing) {
			// The delete button hides itself after 4 seconds without being pressed.
			if (Time.timeSinceLevelLoad - timeShownDeleteButton > 4.0f) {
				hideDelete();
			}
		}
		
	}

	// setup the fireworks in this board
	public void SetupFireworks() {
		
		// Slots that were already placed are skipped, so calling this again on every return to
		// Setup does not spawn duplicates.
		for (int i=0; i<nFireworks; i++) {
			if(buildController.Instance.fireworkStorageScript[i] != null) {

				// load some variables about this firework stored in the manager script
				fireworkNumbers[i] = buildController.Instance.fireworkStorageWhichNumber[i];
				
				// get the specific prefab to instantiate in this level
				Transform prefab = buildController.Instance.fireworkPrefabs[fireworkNumbers[i]];

				// set up the firework prefabs that will actually be displayed
				if (!havePlacedFirework[i]) {
					
					fireworkTransforms[i] = null;
					
					// instantiate the game version of whichever firework is being created
					fireworkTransforms[i] = DarkTonic.CoreGameKit.PoolBoss.SpawnInPool(prefab, Vector3.zero, Quaternion.identity);
					
					if (fireworkTransforms[i]) {
						fireworkTransforms[i].parent = spawnLocations[i];
						fireworkTransforms[i].localPosition = new Vector3(0.0f, 0.0f, 0.0f);

						// the stored script for this firework
						fireworkObject fs = buildController.Instance.fireworkStorageScript[i];

						// assign its script
						fireworkScript[i] = fireworkTransforms[i].GetComponent<fireworkObject>();
						
						if (fireworkScript[i]) {
							
							// scale it
							fireworkScript[i].scaleFirework(0.5f);
							
							// hide the collider
							fireworkScript[i].hideBodyCollider();
							
							// set the static parts of the firework
							Color cBody = fs.colBody;
							Color cPattern = fs.colPattern;
							Color cCap = fs.colCap;							
							int whichCap = fs.whichCap;
							int whichPattern = fs.patternNumber;
							
							fireworkScript[i].setPattern(cPattern, whichPattern);
							fireworkScript[i].setBodyColour(cBody);
							fireworkScript[i].setCap(cCap,whichCap);
						}
					}
					
					havePlacedFirework[i] = true;
				}
				
			}
		}
		
		checkDisplayButton();
		
	}
	
	// check if player has added any fireworks
	public void checkDisplayButton() {
		haveFireworks = false;
		
		for (int i=0; i<nFireworks; i++) {
			if (fireworkTransforms[i]) {
				haveFireworks = true;
			}
		}
		
		// change display button 
		if (haveFireworks) {
			if (buttonDisplay) {
				buttonDisplay.SetActive(true);
			}
		} else {
			if (buttonDisplay) {
				buttonDisplay.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// n is 1 based (buttons 1 to 5); it is turned into a 0 based slot index first.
	/// </summary>
	public void deleteFirework(int n) {
		
		n--;
		
		// remove the firework
		fireworkScript[n].despawn();
		
		// clear the variables
		fireworkNumbers[n] = -1;
		havePlacedFirework[n] = false;
		fireworkTransforms[n] = null;
		fireworkScript[n] = null;
		
		// remove the firework from the manager
		buildController.Instance.deleteFirework(n);
		
		// play sound
		soundManager.Instance.PlaySoundAndForget("trash", 1.0f, 1.0f, 0.0f);
		
		checkDisplayButton();
		
		hideDelete();
	}
	
	// called when the mouse/finger is lifted off something
	public void touchableUp(Transform trans) {
		
		// Button names map to 0 based slots: button_startdelete_1 is slot 0.
		if(trans.name == "button_startdelete_1") {
			showDelete(0);
		}
		if(trans.name == "button_startdelete_2") {
			showDelete(1);
		}
		if(trans.name == "button_startdelete_3") {
			showDelete(2);
		}
		if(trans.name == "button_startdelete_4") {
			showDelete(3);
		}
		if(trans.name == "button_startdelete_5") {
			showDelete(4);
		}
	}
	
	void showDelete(int n) {
		// Only slots holding a stored firework can show a delete button.
		if (buildController.Instance.fireworkStorageScript[n] != null) {
			
			// shake the object in this level
			if (fireworkScript[n]) {
				fireworkScript[n].ouch();
			}
			
			// Only one delete button is shown at a time.
			hideAllDelete();
			
			whichFireworkToDelete = n;
			buttonDelete[whichFireworkToDelete].SetActive(true);
			timeShownDeleteButton = Time.timeSinceLevelLoad;
			bDeleteButtonShowing = true;
		}
	}
	
	/// <summary>
	/// Hides just the button last shown; whichFireworkToDelete is 0 after hideAllDelete.
	/// </summary>
	void hideDelete() {
		buttonDelete[whichFireworkToDelete].SetActive(false);
		timeShownDeleteButton = Time.timeSinceLevelLoad;
		bDeleteButtonShowing = false;
	}
	
	public void hideAllDelete() {
		for (int i=0; i<nFireworks; i++) {
			buttonDelete[i].SetActive(false);
		}
		whichFireworkToDelete = 0;
		bDeleteButtonShowing = false;
	}
}
