/*
 * Drives the app's three screens as a state machine. Button handlers record a target state and
 * start a fade or a sunset. Update then polls the camera animator's overlay alpha each frame and
 * switches only once that alpha passes 0.95. setState rewires the input camera, prepares the setup
 * or display scripts and fades back in. updateButtonVisibility then shows the buttons, cameras and
 * graphics for the new state, while arrivedSetupFromNight, shared across states, picks a sunrise
 * or a white fade when Setup is entered.
 */
using UnityEngine;

public class gameController : MonoBehaviour {

	#region Variables

	public enum gameState {Setup, Build, Display};
	public gameState myGameState;

	// ui buttons
	public GameObject buttonHome;
	public GameObject buttonBack;
	public GameObject buttonBackSmall;
	public GameObject buttonTick;
	public GameObject buttonDisplay;
	public GameObject buttonsStorage;
	public GameObject buttonsChoices;
	public GameObject buttonsAdd;
	
	// cameras
	public GameObject cameraSetup;
	public GameObject cameraBuild;
	public GameObject cameraDisplay;
	
	// graphics
	public GameObject graphicsBuild;
	public GameObject graphicsSetup;
	public GameObject graphicsDisplay;
	
	// scripts
	public inputGame inputScript;
	public setupController setupScript;
	public displayController displayScript;
	public sunObject sunScript;
	public cameraAnimator camAnimator;

	private float timeStateChanged;					// keep track of when states are changed

	/// <summary>
	/// Starts true so the first Setup entry from Start plays a sunrise. Build sets it false and
	/// Display sets it true, so returning to Setup from Build fades in white, while returning from
	/// Display brings the sun back up.
	/// </summary>
	private bool arrivedSetupFromNight = true;		// some changes when switching states

	private bool awaitingSceneChange;
	private gameState myFutureGameState;

	#endregion


	// Use this for initialization
	void Start () {
		// start the game
		setState(gameState.Setup);
	}
	
	// Update is called once per frame
	void Update () {
		// Switching waits until the overlay is almost opaque, so the camera and graphics swap
		// happens hidden behind it; if the alpha never passes 0.95 the pending state is never
		// applied.
		if (awaitingSceneChange) {
			float alpha = camAnimator.getAlphaValue();
			if (alpha > 0.95f) {
				// finish waiting, do the method
				awaitingSceneChange = false;
				setState(myFutureGameState);
			}
		}
	}

	#region Button Presses

	public void pressedAddFirework() {
		// animate the canvas before changing state
		setFutureState(gameState.Build);
		camAnimator.FadeOutNoCallback(Color.white);
	}
	
	public void pressedFinishedBuilding() {
		// animate the canvas before changing state
		setFutureState(gameState.Setup);
		camAnimator.FadeOutNoCallback(Color.white);
	}
	
	/// <summary>
	/// No fade is started here; sunSet drives its own overlay alpha as the sun turns, and the
	/// switch to Display still waits in Update for camAnimator's alpha to pass 0.95.
	/// </summary>
	public void pressedDisplay() {
		setFutureState(gameState.Display);
		sunScript.sunSet();
	}
	
	public void pressedEndDisplay() {
		setFutureState(gameState.Setup);
		camAnimator.FadeOutNoCallback(Color.black);
	}

	public void hideChoiceButtons() {
		if (buttonsChoices)
			buttonsChoices.SetActive(false);
	}

	/// <summary>
	/// Only records the target; calling it again before the fade finishes replaces the pending
	/// state.
	/// </summary>
	private void setFutureState(gameState st) {
		awaitingSceneChange = true;
		myFutureGameState = st;
	}

	#endregion
	
	#region State Changes

	// set the current state of the game
	private void setState(gameState newState) {

		timeStateChanged = Time.timeSinceLevelLoad;

		if (newState == gameState.Setup) {

			// change between different input for different things
			inputScript.cameraGame = cameraSetup.GetComponent<Camera>();
			
			// setup this controller's specific controls
			setupScript.SetupFireworks();
			setupScript.hideAllDelete();
			
			// clear sharedlists in display controller
			displayScript.Clear();
			
			// sunRise turns input off until the sun reaches the top, so in that branch Setup
			// leaves re-enabling input to the sun script.
			if (arrivedSetupFromNight) {
				sunScript.sunRise();
			} else {
				camAnimator.FadeInNoCallback(Color.white);
			}

		}

		if (newState == gameState.Build) {

			// Build and Display turn input back on here, since sunSet and sunRise can leave it
			// off.
			inputScript.setAllowInput(true);

			// change between different input for different things
			inputScript.cameraGame = cameraBuild.GetComponent<Camera>();

			setupScript.hideAllDelete();
			camAnimator.FadeInNoCallback(Color.white);

			arrivedSetupFromNight = false;
		}

		if (newState == gameState.Display) {
		
			arrivedSetupFromNight = true;

			inputScript.setAllowInput(true);

			// change between different input for different things
			inputScript.cameraGame = cameraDisplay.GetComponent<Camera>();
		
			setupScript.hideAllDelete();
			
			displayScript.Setup();

			camAnimator.FadeInNoCallback(Color.black);
		}

		// Assigned after the state-specific work and before updateButtonVisibility, which reads
		// this field rather than newState.
		myGameState = newState;

		updateButtonVisibility();
	}
	
	// decide which buttons to show based on current state
	private void updateButtonVisibility() {

		// Setup State

		if (myGameState == gameState.Setup) {

			if (buttonHome)
				buttonHome.SetActive(true);
			
			if (buttonBack)
				buttonBack.SetActive(false);

			if (buttonBackSmall)
				buttonBackSmall.SetActive(false);

			if (buttonsStorage)
				buttonsStorage.SetActive(false);
			
			if (buttonTick)
				buttonTick.SetActive(false);
			
			if (buttonDisplay)
				buttonDisplay.SetActive(false);
			
			if (buttonsChoices)
				buttonsChoices.SetActive(false);
			
			if (buttonsAdd)
				buttonsAdd.SetActive(true);
			
			// The cameras are not null-checked like the optional buttons and graphics, so all
			// three must be assigned.
			cameraSetup.SetActive(true);
			cameraBuild.SetActive(false);
			cameraDisplay.SetActive(false);
			
			if (graphicsBuild)
				graphicsBuild.SetActive(false);
			
			if (graphicsSetup)
				graphicsSetup.SetActive(true);
			
			if (graphicsDisplay)
				graphicsDisplay.SetActive(false);		
			
			// check display button
			setupScript.checkDisplayButton();
		}
		
		// Build State

		if (myGameState == gameState.Build) {
		
			if (buttonHome)
				buttonHome.SetActive(false);
			
			if (buttonBack)
				buttonBack.SetActive(true);
			
			if (buttonBackSmall)
				buttonBackSmall.SetActive(false);

			if (buttonsStorage)
				buttonsStorage.SetActive(false);
			
			if (buttonTick)
				buttonTick.SetActive(false);
			
			if (buttonDisplay)
				buttonDisplay.SetActive(false);
			
			if (buttonsChoices)
				buttonsChoices.SetActive(true);
			
			if (buttonsAdd)
				buttonsAdd.SetActive(false);
			
			cameraSetup.SetActive(false);
			cameraBuild.SetActive(true);
			cameraDisplay.SetActive(false);
			
			if (graphicsBuild)
				graphicsBuild.SetActive(true);
			
			if (graphicsSetup)
				graphicsSetup.SetActive(false);
			
			if (graphicsDisplay)
				graphicsDisplay.SetActive(false);				
		}

		// Display State
		if (myGameState == gameState.Display) {
		
			if (buttonHome)
				buttonHome.SetActive(false);
			
			if (buttonBack)
				buttonBack.SetActive(false);
			
			if (buttonBackSmall)
				buttonBackSmall.SetActive(true);
			
			if (buttonsStorage)
				buttonsStorage.SetActive(true);
			
			if (buttonsChoices)
				buttonsChoices.SetActive(false);
			
			if (buttonTick)
				buttonTick.SetActive(false);
			
			if (buttonDisplay)
				buttonDisplay.SetActive(false);
			
			if (buttonsAdd)
				buttonsAdd.SetActive(false);
			
			if (graphicsBuild)
				graphicsBuild.SetActive(false);
			
			if (graphicsSetup)
				graphicsSetup.SetActive(false);
			
			if (graphicsDisplay)
				graphicsDisplay.SetActive(true);

			
			cameraSetup.SetActive(false);
			cameraBuild.SetActive(false);
			cameraDisplay.SetActive(true);
		}
	}


	#endregion
}
