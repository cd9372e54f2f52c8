using UnityEngine;

/// <summary>
/// Rotates the sun between sunrise and sunset and sets the night overlay alpha from its angle,
/// locking input while it moves.
/// </summary>
public class sunObject : MonoBehaviour {
	
	public inputGame inputScript;						// for communicating with input
	public cameraAnimator camAnimScript;				// setting the overlay
	
	private float overlayAlpha;
	
	// for setting the overlay colour through the day

	private Color overlayColor = Color.black;
	
	// keep track of components
	private Transform myTransform;
	
	// sunrise / sunset rotations
	private Vector3 rotationTop;
	private Vector3 rotationLeft;
	private Vector3 rotationRight;
	
	// booleans for animation in and out
	private bool animateIn;
	private bool animateOut;
	
	
	// Use this for initialization
	void Start () {
		myTransform = GetComponent<Transform>();

		rotationTop = new Vector3(0.0f, 0.0f, 0.0f);
		// Left is 65 degrees, top is 0, right is 285; sunset runs 0 to 285 through 360.
		rotationLeft = new Vector3(0.0f, 0.0f, 65.0f);
		rotationRight = new Vector3(0.0f, 0.0f, 285.0f);
		myTransform.eulerAngles = rotationLeft;


	}
	
	// Update is called once per frame
	void Update () {
		
		// sun rise state
		if (animateIn == true) {
			Vector3 eu = myTransform.eulerAngles;
			// Finished once the angle is within 0.5 degrees of the top rotation.
			if (eu.z < 0.5f) {
				
				animateIn = false;
				inputScript.setAllowInput(true);
			}
			
			// start fading back to 0
			float overlayWeight = (eu.z / 58);
			overlayAlpha = overlayWeight;
			
			// update overlays
			updateAlphas();
		}
		
		
		// sun set state
		if (animateOut == true) {
			Vector3 eu = myTransform.eulerAngles;
			
			// only send alpha values outside the display
			if (eu.z > 0.0f) {

				// Angle measured back from 360, e.g. 330 gives 30 / 75 = 0.4; reaches 1 at 285.
				float zCorrected= 360.0f - eu.z;
				float overlayWeight = (zCorrected / 75);
				overlayAlpha = overlayWeight;
				
				// update overlays
				updateAlphas();				

				// check if have finished moving
				if (eu.z < 286.0f) {

					animateOut = false;
					inputScript.setAllowInput(true);
				}
			}
		}
		
	}
	
	public void sunRise() {
		myTransform.eulerAngles = rotationLeft;
		
		animateIn = true;
		animateOut = false;

		// do the tween
		myTransform.localRotationTo(1.5f, rotationTop, false);

		// set the overlay colour
		camAnimScript.setOverlayColour(Color.black);
		
		overlayAlpha = 1;
		updateAlphas();

		// Input stays locked until Update sees the rotation reach its end.
		inputScript.setAllowInput(false);
	}
	
	public void sunSet() {
		// do the tween
		myTransform.localRotationTo(2.0f, rotationRight, false);

		animateIn = false;
		animateOut = true;

		// set the overlay colour
		camAnimScript.setOverlayColour(Color.black);

		overlayAlpha = 0;
		updateAlphas();

		inputScript.setAllowInput(false);
	}

	/// <summary>
	/// Keeps alpha in 0 to 1 since the angle ratios can go past 1.
	/// </summary>
	void updateAlphas() {
		
		// clamp alpha values
		if (overlayAlpha < 0.0f)
			overlayAlpha = 0.0f;
		if (overlayAlpha > 1.0f)
			overlayAlpha = 1.0f;
		
		// send alpha colours to camera
		camAnimScript.setAlphaPublic(overlayAlpha);
	}
}
