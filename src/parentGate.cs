using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Parent gate script.
/// 
/// Handles showing and hiding the parent gate type screen. This gate is used to require a game hardened swipe gesture before entering Parent Settings
/// </summary>


public class parentGate : MonoBehaviour {


	public GameObject backObj;
	public GameObject headerObj;
	public GameObject leftObj;
	public GameObject rightObj;
	public GameObject overlayObj;


	public static parentGate Instance { get; private set; }


	private Transform myTransform;


	private tk2dSprite spriteHeader;
	private tk2dSprite spriteLeft;
	private tk2dSprite spriteRight;
	/// determines whether we should show the left-to-right swipe instructions or right-to-left
	bool swipeLeft = true;


	bool failedShouldHide;
	float timeHideFail;
	string languageDisp;

	bool showingGate;

	void Awake(){
		//Singleton
		if (Instance != null && Instance != this) {
			Destroy (gameObject);
		}
		Instance = this;

		myTransform = GetComponent<Transform> ();


		if (headerObj) {
			spriteHeader = headerObj.GetComponent<tk2dSprite> ();
		}

		if (leftObj) {
			spriteLeft = leftObj.GetComponent<tk2dSprite> ();
		}

		if (rightObj) {
			spriteRight = rightObj.GetComponent<tk2dSprite> ();
		}

		// set our sprite according to the language setting
		languageDisp = appSettings.Instance.getLanguageText ();
		// Sprite names are built as the language text plus a suffix, for example a language text
		// of "en" gives "en_pg_header". They are set once here, so a language change needs a new
		// instance.
		if (spriteHeader) {
			spriteHeader.SetSprite (languageDisp + "_pg_header");
		}
		if (spriteLeft) {
			spriteLeft.SetSprite (languageDisp + "_pg_left");
		}
		if (spriteRight) {
			spriteRight.SetSprite (languageDisp + "_pg_right");
		}

		setLeft (true);
		hide ();



	}
	/// Update this instance. used to hide gate after a delay called from hideGateFail
	void Update(){
		// Waits 0.5 seconds after hideGateFail, matching the shake length, so the shake stays
		// visible before the gate closes. hide clears the flag, so this fires once per failure.
		if (failedShouldHide && Time.timeSinceLevelLoad - timeHideFail > .5f) {
			Debug.Log ("hide from failedShouldHide Update");
			hide ();
		}

	}
		
	/// <summary>
	/// Flips the direction before showing, so consecutive openings alternate. Because Awake sets
	/// left and hides, the first showGate asks for a right swipe.
	/// </summary>
	public void showGate(){
		setLeft (!swipeLeft);
		show ();

	}


	public void hideGateSuccess(){
		hide ();

	}

	public void hideGateFail(){
		if (myTransform) {
			Vector3 shakeTimesVect = new Vector3 (.20f, 0.2f, 0.0f);

			// shaking using GoKit
			myTransform.shake(
				.5f, // numberOfShakes,
				shakeTimesVect, // shakeAmount,
				GoShakeType.Position, // shakeType,
				1, // vibrato,
				false
			);
		}

		// Uses level time, so the delay restarts its base when a scene loads.
		timeHideFail = Time.timeSinceLevelLoad;
		failedShouldHide = true;


	}

	public bool getShouldSwipeLeft(){
		return swipeLeft;
	}

	void setLeft(bool b){
		swipeLeft = b;
	}

	void showCorrectText(){

		if (swipeLeft) {
			if (leftObj) {
				leftObj.SetActive (true);
			}
			if (rightObj) {

				rightObj.SetActive (false);
			}
		} else {
			if (leftObj) {

				leftObj.SetActive (false);
			}
			if (rightObj) {

				rightObj.SetActive (true);
			}
		}
	}

	private void hide(){

		showingGate = false;
		failedShouldHide = false;
		if (backObj) {
			backObj.SetActive (false);
		}
		if (headerObj) {
			headerObj.SetActive (false);
		}

		if (leftObj) {
			leftObj.SetActive (false);
		}
		if (rightObj) {
			rightObj.SetActive (false);
		}

		if (overlayObj) {
			overlayObj.SetActive (false);
		}

	}



	private void show(){

		showingGate = true;
		failedShouldHide = false;
		if (backObj) {
			backObj.SetActive (true);
		}
		if (headerObj) {
			headerObj.SetActive (true);
		}

		if (leftObj) {
			leftObj.SetActive (true);
		}
		if (rightObj) {
			rightObj.SetActive (true);
		}

		if (overlayObj) {
			overlayObj.SetActive (true);
		}

		// Must run after both instruction objects are switched on above; it then turns off the one
		// not matching swipeLeft, leaving exactly one visible.
		showCorrectText ();

	}
}
