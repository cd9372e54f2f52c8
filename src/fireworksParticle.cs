using UnityEngine;

/// <summary>
/// Drives one particle system as a single-shot firework, with separate colour groups for body,
/// pattern and cap.
/// </summary>
public class fireworksParticle : MonoBehaviour {

	public float timeBetweenFires = 0.5f;

	// find all the particle systems associated with this colour, and change their colour together
	public ParticleSystem[] particlesBodyColour;		// all the particle systems that need to share the same start colour
	public ParticleSystem[] particlesPatternColour;
	public ParticleSystem[] particlesCapColour;
	
	private Color colourBody;			// colour currently being set
	private Color colourPattern;
	private Color colourCap;

	private float timeLastFired = 0;

	// components
	private Transform myTransform;
	private ParticleSystem particleScriptMain;

	void Awake() {
		// cache components
		myTransform = GetComponent<Transform>();
		particleScriptMain = GetComponent<ParticleSystem>();

		// turn off particle emissions
		if (particleScriptMain) {
			// Emission is turned off so particles only appear through Emit calls in Fire.
			particleScriptMain.enableEmission = false;			// don't keep emitting particles
			particleScriptMain.loop = false;					// do play once even in an animation
		}
	}
	
	// fire the firework
	public void Fire() {

		if (particleScriptMain == null) {
			return;
		}
		
		// if enough time has passed, let the firework off
		if (Time.timeSinceLevelLoad - timeLastFired > timeBetweenFires) {
			particleScriptMain.Emit(1);

			// keep track of the time it was fired
			timeLastFired = Time.timeSinceLevelLoad;
		}	
	}
	
	// set the colour for this firework
	public void setColourBody(Color col) {
		colourBody = col;
		// Every array must be assigned in the inspector; a null array throws here.
		for (int i=0; i<particlesBodyColour.Length; i++) {
			particlesBodyColour[i].startColor = colourBody;
		}
	}
	
	// set the colour for the pattern for this firework
	public void setColourPattern(Color col) {
		colourPattern = col;
		for (int i=0; i<particlesPatternColour.Length; i++) {
			particlesPatternColour[i].startColor = colourPattern;
		}
	}
	
	// set the colour for the cap on this firework
	public void setColourCap(Color col) {
		colourCap = col;
		for (int i=0; i<particlesCapColour.Length; i++) {
			particlesCapColour[i].startColor = colourCap;
		}
	}
	
	// clear this firework - return to not firing, and set colour to black (so no transparent flash)
	public void Clear() {

		// change colours back to black
		setColourBody(Color.black);
		setColourPattern(Color.black);
		setColourCap(Color.black);
		
		// and set inactive
		DarkTonic.CoreGameKit.PoolBoss.Despawn(myTransform, false);
	}
	
	// setup the position of this firework
	public void SetupPosition(Transform p) {

		// After Clear despawns the object the cached transform may be gone, so setup is skipped.
		if (myTransform == null) {
			// removed the firework - no need to setup
			return;
		}

		// change parent to p
		myTransform.parent = p;
		
		// set position to 0,0
		myTransform.localPosition = Vector3.zero;
		// Rotated so the particle system points upward, whatever the new parent's rotation is.
		myTransform.eulerAngles = new Vector3(-90.0f,0.0f,0.0f);
	}
}
