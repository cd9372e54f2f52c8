/*
 * Drives a 2D eye: each frame it eases a child "pupil" toward a target point, and it plays blink,
 * open and close clips on an optional eyelid sprite. Init must run first, because it caches the
 * transform, pupil child and eyelid components and hides the eyelid; until then Update returns at
 * once. setTargetPos and setScale feed the per-frame pupil calculation. blink, openEyes and
 * closeEyes show the eyelid and start a clip, and the animator's completion callback then hides
 * the lid again or keeps it shut.
 */
using UnityEngine;

public class eyeController : MonoBehaviour {
    public float eyeRadius;
    public float pupilSize;
    public GameObject eyelidObject;
    private tk2dSprite eyelidSprite;
    private tk2dSpriteAnimator eyelidSpriteAnimator;

    Vector3 pupilPosNow;

    /// <summary>
    /// Update multiplies both eyeRadius and pupilSize by this, so setScale changes how far the
    /// pupil may travel without changing the inspector values.
    /// </summary>
    private float myScale = 1;

    private Transform spritePupil;
    private GameObject spritePupilGo;
    Vector3 targetPos;
    private Vector3 vectorToTarget;
    private float distanceToTarget;
    private float distanceNorm;
    Vector3 eyepos;
    Transform myTransform;
    Transform pupilTransform;
    Vector2 pupilPosLocal;

    /// <summary>
    /// Update applies this fraction of the remaining gap once per frame rather than per second, so
    /// the easing speed depends on frame rate.
    /// </summary>
    private float lerpSpeed = 0.6f;

    private float timeEyeNumChanged;
    private float scaledEyeRadius;
    private float scaledPupilSize;
    /// <summary>
    /// Starts true because Init hides the eyelid. openEyes and closeEyes return early when the eye
    /// is already in the requested state, so repeated calls do not replay a clip.
    /// </summary>
    private bool eyeOpen = true;

	public void Init(){
		if(eyelidObject){
            eyelidSprite = eyelidObject.GetComponent<tk2dSprite>();
            eyelidSpriteAnimator = eyelidObject.GetComponent<tk2dSpriteAnimator>();
        }
	    if(eyelidSpriteAnimator){
	        // This callback runs when a clip ends. It lets the lid hide itself after blinking or
	        // opening, and switch to the "closed" clip after closing.
	        eyelidSpriteAnimator.AnimationCompleted = animCompleteDelegate;
	    }
		myTransform = GetComponent<Transform>();
	    spritePupil = transform.Find("pupil");
	    if(spritePupil){
	        pupilTransform = spritePupil.gameObject.GetComponent<Transform>();
	        spritePupilGo = spritePupil.gameObject;
	    }

	    
	    targetPos = Vector3.zero;
	    if(eyelidObject){eyelidObject.SetActive(false);}
	}
	void animCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
	    if(!eyelidSpriteAnimator){
	            return;
	    }
	    // Once a blink or opening clip finishes, the lid is hidden so the pupil shows again. When
	    // "close" finishes, the "closed" clip is played so the lid stays shut.
	    if(clip.name == "blink" || clip.name == "open"){
	    	if(eyelidObject){eyelidObject.SetActive(false);}
	    }
	    if(clip.name == "close"){
	    	playAnim("closed");
	    }
	}
	void Update () {
		if(!myTransform) { return; }
	    var now = Time.timeSinceLevelLoad;
	    
		eyepos = myTransform.position;		
		vectorToTarget = eyepos - targetPos;
		distanceToTarget = Vector3.Distance(eyepos, targetPos);
		// The distance is divided by 2 world units and clamped to 0..1. A target 1 unit away gives
		// 0.5, and any target 2 or more units away gives 1, so only far targets push the pupil to
		// the rim.
		distanceNorm = distanceToTarget / (1024f/512f);
		distanceNorm = Mathf.Clamp(distanceNorm, 0, 1f);

        scaledEyeRadius = eyeRadius * myScale;
        scaledPupilSize = pupilSize * myScale;


		// For example, with eyeRadius 0.5, pupilSize 0.2, scale 1 and a target 1 unit away, the
		// limit is (0.5 − 0.2) × 0.5 = 0.15, which keeps the pupil inside the eye.
		float maxPupilOffset = (scaledEyeRadius - scaledPupilSize)*distanceNorm;

		// Zeroing z limits the offset to the XY plane, so the pupil keeps the eye's depth.
		vectorToTarget.z = 0;
		vectorToTarget = Vector3.ClampMagnitude(vectorToTarget, maxPupilOffset);

		// The vector points from the target to the eye, so subtracting it moves the pupil from the
		// centre toward the target.
		pupilPosNow = eyepos - vectorToTarget;

        if (pupilTransform)
        {
            pupilTransform.position = Vector3.Lerp(pupilTransform.position, pupilPosNow, lerpSpeed);
        }
	}

    void setEyeNum(int n)
    {
        
    }

    void OnDrawGizmosSelected() {
        if (myTransform)
        {
            Gizmos.color = Color.blue;
            // The gizmos use the unscaled eyeRadius and pupilSize, so they differ from the runtime
            // limits whenever myScale is not 1.
            Gizmos.DrawWireSphere(myTransform.position, eyeRadius);
            Gizmos.color = Color.green;
            Gizmos.DrawLine(myTransform.position, targetPos);

        }
        else
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(transform.position, eyeRadius);
        }

        Gizmos.color = Color.red;
        if (pupilTransform)
        {
            Gizmos.DrawWireSphere(pupilTransform.position, pupilSize);
        }
        else
        {
            Gizmos.DrawWireSphere(transform.position, pupilSize);
        }
    }

    public void setNumberName(string n)
    {
        
    }
    public void setTargetPos(Vector2 pos){
		targetPos.x = pos.x;
		targetPos.y = pos.y;
		// z is forced to 0, yet the distance in Update is still measured from the eye's full
		// position, including its own z.
		targetPos.z = 0;
	}
    public void setScale(float f)
    {
        myScale = f;
       
    }
    public void stopLookingAt()
    {
      
    }
    public void setEyelidColour(Color col){
    	eyelidSprite.color = col;
    }
    public void blink(){
    	if(eyelidObject){
    		eyelidObject.SetActive(true);
    		playAnim("blink");
    	}
    }
    public void openEyes(){
    	if(eyeOpen){return;}
    	if(eyelidObject){
    		eyelidObject.SetActive(true);
    		playAnim("open");
    	}
    	eyeOpen = true;
    }
    public void closeEyes(){
    	if(!eyeOpen){return;}
    	if(eyelidObject){
    		eyelidObject.SetActive(true);
    		playAnim("close");
    	}
    	eyeOpen = false;
    }
    private void playAnim(string tname){

    	// Skipping the Play call while the same clip runs keeps repeated requests from restarting
    	// it.
    	if(!eyelidSpriteAnimator.IsPlaying(tname)){
    		eyelidSpriteAnimator.Play(tname);
    	}
    }

}
