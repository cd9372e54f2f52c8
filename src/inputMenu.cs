/*
 * Runs the title menu. It listens to IT_Gesture touch and mouse events and tracks up to ten
 * fingers. Buttons are found with a 2D raycast and pressed on release, and the play button grows
 * while a finger holds it. While crossPromoScript shows a gate, the menu instead checks for a
 * multi-finger swipe. The touch handlers only record positions and flags, and Update reads them
 * each frame. Input is blocked while a URL is open and for one second after setUrlOpen last ran.
 * Releasing the escape key quits the application.
 */
using UnityEngine;

public class inputMenu : MonoBehaviour
{
	public Transform transformPlay;
	public Animation playAnimation;
	private bool pressedGo;
	public LayerMask layerMask;
	public float waveRange = 30f;
	
	public crossPromo crossPromoScript;
	public sceneController sceneControl;
	public bool showingGate;
	
	public float timeScale = 1.0f;
	
	/// <summary>
	/// Per-finger slots indexed by touch id 0 to 9, allocated in Start.
	/// </summary>
	public Vector2[] posFingerPrev;
	public Vector2[] posFingerNow;
	public Vector2[] posFingerMovement;
	
	public bool[] fingerSwipeLeft;
	public bool[] fingerSwipeRight;
	
	public bool[] fingerDown;
	public bool[] fingerOnPlay;
	
	private bool allowInput = true;
	
	private bool urlOpen;
	
	// Use this for initialization
	void Start ()
	{
		if (transformPlay)
		{
			playAnimation = transformPlay.GetComponent<Animation>();
		}
		
		if (playAnimation)
		{
			playAnimation.Play ();
		}
		
		posFingerPrev = new Vector2[10];
		posFingerNow = new Vector2[10];
		posFingerMovement = new Vector2[10];

		fingerSwipeLeft = new bool[10];
		fingerSwipeRight = new bool[10];
		
		fingerDown = new bool[10];
		fingerOnPlay = new bool[10];
		
		scaleBigger = new Vector3 (1.2f, 1.2f, 1.0f);
		scaleNormal = new Vector3 (1.0f, 1.0f, 1.0f);
		scaleTiny = new Vector3 (0.0f, 0.0f, 1.0f);
		
		scaleNow = scaleNormal;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Without a crossPromoScript nothing in Update runs, including the escape check.
		if (!crossPromoScript)
		{
			return;
		}
		
		// Clearing allowInput here also makes the touch handlers reject input.
		if (urlOpen)
		{
			allowInput = false;
			return;
		}
		
		// timeUrlStateChanged starts at 0, so input also stays off for the first second after the
		// level loads, as well as for one second after each setUrlOpen call.
		if (Time.timeSinceLevelLoad - timeUrlStateChanged > 1)
		{
			allowInput = true;
		}
		else
		{
			allowInput = false;
		}
		
		if (!allowInput)
		{
			return;
		}
		
		// Cached so the touch handlers, which run between frames, know whether a gate is up.
		showingGate = crossPromoScript.getIsShowingGate ();
		
		if (showingGate)
		{
			bool hasToSwipeLeft = crossPromoScript.getShouldSwipeLeft();
			
			int numFingersLeft = 0;
			int numFingersRight = 0;
			
			for (int i = 0; i < 10; i++)
			{
				fingerSwipeLeft[i] = false;
				fingerSwipeRight[i] = false;
				
				if (fingerDown[i])
				{
					// posFingerPrev is reset below on every frame, so this is the movement since
					// the last frame and not since the touch began. A drag slower than 10 pixels
					// per frame never counts; for example, x from 300 to 285 gives -15, which
					// counts as a left swipe.
					posFingerMovement[i] = posFingerNow[i] - posFingerPrev[i];
					
					if (posFingerMovement[i].x < -10)
					{
						fingerSwipeLeft[i] = true;
						fingerSwipeRight[i] = false;
						
						numFingersLeft++;
					}
					if (posFingerMovement[i].x > 10)
					{
						fingerSwipeLeft[i] = false;
						fingerSwipeRight[i] = true;
						
						numFingersRight ++;
					}
					
					posFingerPrev[i] = posFingerNow[i];
				}
			}
			if (hasToSwipeLeft)
			{
				// More than one finger means at least two fingers must swipe the required way on
				// the same frame.
				if (numFingersLeft > 1)
				{
					crossPromoScript.gateSuccess ();
				}
			}
			else
			{
				if (numFingersRight > 1)
				{
					crossPromoScript.gateSuccess ();
				}
			}
		}
		else
		{
			// Play counts as held if any finger is on it.
			fingerOnPlayButton = false;
			
			for (int i = 0; i < 10; i++)
			{
				if (fingerOnPlay[i])
				{
					fingerOnPlayButton = true;
					break;
				}
			}

			// Acts only on the frame the held state flips, so the grow or restore starts once
			// rather than every frame.
			if (fingerOnPlayButton != fingerOnPlayButtonPrev)
			{
				if (fingerOnPlayButton)
				{				
					if (playAnimation)
					{
						playAnimation.enabled = false;
					}
					if (transformPlay)
					{	
						// scaleBigger keeps z at 1, so only x and y grow.
						transformPlay.scaleTo (0.1f, scaleBigger);
					}
				}
				else
				{
					// After play was released over, the button is left shrinking and is not
					// restored here.
					if (!pressedPlayToGo)
					{
						if (playAnimation)
						{
							playAnimation.enabled = true;
						}
						if (transformPlay)
						{	
							transformPlay.localScale = scaleNormal;
						}
					}
				}
			}
			
			fingerOnPlayButtonPrev = fingerOnPlayButton;
		}
		
		// Quit happens on the frame escape is let go after being held, not when it is pressed.
		if (Input.GetKey ("escape"))
		{
			isEscapePressed = true;
		}
		
		if (!Input.GetKey ("escape"))
		{
			if (isEscapePressed)
			{
				Application.Quit ();
			}
			isEscapePressed = false;
		}
	}
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means a disabled menu gets no events.
	/// </summary>
	void OnEnable ()
	{
		IT_Gesture.onTouchE += InputTouchesOnTouch;
        IT_Gesture.onTouchDownE += InputTouchesOnTouch;
        IT_Gesture.onTouchUpE += InputTouchesOnTouch;
        IT_Gesture.onMouse1DownE += InputTouchesOnMouseDown;
        IT_Gesture.onMouse1UpE += InputTouchesOnMouseUp;
        IT_Gesture.onMouse1E += InputTouchesOnMouseDrag;

	}
	
	void OnDisable ()
	{
		IT_Gesture.onTouchE -= InputTouchesOnTouch;
        IT_Gesture.onTouchDownE -= InputTouchesOnTouch;
        IT_Gesture.onTouchUpE -= InputTouchesOnTouch;
        IT_Gesture.onMouse1DownE -= InputTouchesOnMouseDown;
        IT_Gesture.onMouse1UpE -= InputTouchesOnMouseUp;
        IT_Gesture.onMouse1E -= InputTouchesOnMouseDrag;
	}
	
	
	void InputTouchesOnTouch (Touch touch)
	{
        int fingerIdInt = touch.fingerId;
        // Negative ids are dropped here, and ids of 10 or more by the check below, matching the
        // ten array slots.
        if (fingerIdInt < 0) return;
		
		if (touch.fingerId < 10)
		{
	        if (touch.phase == TouchPhase.Began)
	        {
				touchedDown (touch.position, touch.fingerId);
	        }
	        // Stationary counts as movement, so a held finger keeps refreshing its position and
	        // its play-button test.
	        if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
	        {
				touchedMoved (touch.position, touch.fingerId);
	        }
	        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
	        {
				touchedUp (touch.position, touch.fingerId);
	        }
		}
    }
	
	/// <summary>
	/// Mouse input shares slot 0 with the first finger.
	/// </summary>
	void InputTouchesOnMouseDown (Vector2 pos)
	{
		touchedDown (pos, 0);
	}
	
	void InputTouchesOnMouseDrag (Vector2 pos)
	{
		touchedMoved (pos, 0);
	}
	
	void InputTouchesOnMouseUp (Vector2 pos)
	{
		touchedUp (pos, 0);
	}
	
	void touchedDown (Vector2 pos, int touchId)
	{
		if (!allowInput)
		{
			return;
		}

		// Prev and now both start at the touch point, so the first frame's movement is zero.
		posFingerPrev[touchId] = pos;
		posFingerNow[touchId] = pos;

		fingerDown[touchId] = true;
		
		if (showingGate)
		{
			//swipe for the gate
			
		}
		else
		{
			// The Vector2 becomes a point with z 0, and the zero direction turns RaycastAll into a
			// point-overlap test against layerMask.
			Vector3 pos3D = Camera.main.ScreenToWorldPoint (pos);
			Vector2 pos2D = new Vector2 (pos3D.x, pos3D.y);		
			RaycastHit2D[] hits = Physics2D.RaycastAll( pos2D, Vector2.zero, Mathf.Infinity, layerMask.value );
			
			bool foundHit = false;
			int hitID = 0;
			
			if(hits.Length > 0)
			{
				for(int i = 0; i < hits.Length; i++)
				{
					RaycastHit2D hit = hits[i];
					
					// Takes the first hit tagged gui in the returned order; later gui hits are
					// ignored.
					if(hit.collider.gameObject.CompareTag ("gui") && !foundHit)
					{
						foundHit = true;
						hitID = i;
					}
				}
			}
			
			// A gui hit other than play leaves fingerOnPlay as it was, while no gui hit clears it.
			if (foundHit)
			{
				string tName = hits[hitID].transform.name;
				
				if (tName == "play")
				{
					fingerOnPlay[touchId] = true;
				}
			}			
			else
			{
				fingerOnPlay[touchId] = false;
			}
		}		
	}

	void touchedMoved (Vector2 pos, int touchId)
	{
		if (!allowInput)
		{
			return;
		}
		
		posFingerNow[touchId] = pos;
		
		fingerDown[touchId] = true;
		
		if (showingGate)
		{
			//swipe for the gate
			
		}
		else
		{			
			Vector3 pos3D = Camera.main.ScreenToWorldPoint (pos);
			Vector2 pos2D = new Vector2 (pos3D.x, pos3D.y);		
			RaycastHit2D[] hits = Physics2D.RaycastAll( pos2D, Vector2.zero, Mathf.Infinity, layerMask.value );
			
			bool foundHit = false;
			int hitID = 0;
			
			if(hits.Length > 0)
			{
				for(int i = 0; i < hits.Length; i++)
				{
					RaycastHit2D hit = hits[i];
					
					if(hit.collider.gameObject.CompareTag ("gui") && !foundHit)
					{
						foundHit = true;
						hitID = i;
					}
				}
			}
			
			if (foundHit)
			{
				string tName = hits[hitID].transform.name;
				
				if (tName == "play")
				{
					fingerOnPlay[touchId] = true;
				}
			}			
			else
			{
				fingerOnPlay[touchId] = false;
			}
		}
	}

	bool fingerOnPlayButton;
	bool fingerOnPlayButtonPrev;
	
	Vector3 scaleBigger;
	Vector3 scaleNormal;
	Vector3 scaleTiny;
	Vector3 scaleNow;

	float startAngle;
	
	bool pressedPlayToGo;
	
	void touchedUp (Vector2 pos, int touchId)
	{
		if (!allowInput)
		{
			return;
		}
		
		Vector3 pos3D = Camera.main.ScreenToWorldPoint (pos);
		Vector2 pos2D = new Vector2 (pos3D.x, pos3D.y);
		
		posFingerNow[touchId] = pos;
		
		fingerDown[touchId] = false;
		
		// Cleared before the hit test, so Update sees play released on the next frame.
		fingerOnPlay[touchId] = false;
		
		// Lifting any finger while the gate shows fails it, so a swipe has to be judged in Update
		// while the fingers are still down.
		if (showingGate)
		{
			if (crossPromoScript)
			{
				crossPromoScript.gateFailure ();
			}
		}
		else
		{
			RaycastHit2D[] hits = Physics2D.RaycastAll( pos2D, Vector2.zero, Mathf.Infinity, layerMask.value );
			
			bool foundHit = false;
			int hitID = 0;
			
			if(hits.Length > 0)
			{
				for(int i = 0; i < hits.Length; i++)
				{
					RaycastHit2D hit = hits[i];
					
					if(hit.collider.gameObject.CompareTag ("gui") && !foundHit)
					{
						foundHit = true;
						hitID = i;
					}
				}
			}
			if (foundHit)
			{
				string tName = hits[hitID].transform.name;
				
				if (tName == "play")
				{
					// Set before the shrink so that Update does not restore play when the finger
					// flags drop.
					pressedPlayToGo = true;
					if (playAnimation)
					{
						playAnimation.enabled = false;
					}
					if (transformPlay)
					{
						transformPlay.scaleTo (0.4f, scaleTiny);
					}
					
					soundManager.Instance.PlaySoundAndForget ("ui_high",1,1,0);
					
					sceneControl.pressedPlay ();
				}
				
				if (tName == "moreApps")
				{
					soundManager.Instance.PlaySoundAndForget ("ui_med",1,1,0);
				
					crossPromoScript.clickedMoreApps ();
				}
				
				if (tName == "forParents")
				{
					soundManager.Instance.PlaySoundAndForget ("ui_med",1,1,0);
				
					crossPromoScript.clickedParents ();
				}

				if (tName == "fanclub")
				{
					soundManager.Instance.PlaySoundAndForget ("ui_med",1,1,0);
					
					// The fan club button only plays a sound and logs.
					Debug.Log ("FAN CLUB");
				}
			}
		}		
	}
	
	private float timeUrlStateChanged;
	
	/// <summary>
	/// Marks a URL as opening or closing; the time stamp starts the one-second block checked in
	/// Update.
	/// </summary>
	public void setUrlOpen (bool b)
	{
		urlOpen = b;
		timeUrlStateChanged = Time.timeSinceLevelLoad;
	}
	
	private bool isEscapePressed;
}
