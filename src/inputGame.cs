using UnityEngine;

/// <summary>
/// Turns touch and mouse events into drags, GUI presses and taps, tracking up to MAX_TOUCHES
/// fingers by fingerId.
/// </summary>
public class inputGame : MonoBehaviour {

	#region Variables

	/// <summary>
	/// Size of every per finger array; finger ids at or above this are dropped.
	/// </summary>
	private const int MAX_TOUCHES = 10;

	public LayerMask layerMask;					// layer for touchable objects
	public LayerMask layerMaskGui;
	public Camera cameraGame;
	public Camera cameraGui;
	
	// keep track of the fingers that are down in this frame using an array
	private bool[] fingerDown;				// whether the finger is touching the screen
	private bool[] fingerDragging;			// whether the finger is dragging an object around on the screen
	private bool[] fingerDownOnCollider;	// whether the finger has hit a collider (e.g. touchable object) with its raycast
	private bool[] fingerDownOnGui;			// detect if on gui
	private draggableObject[] dragObjects;	// array to store all the potential dragging objects on the screen
	
	// booleans
	private bool fingerTouchingScreen;
	private bool fingerDraggingItem;
	private bool isEscapePressed;	// for checking hardware back button presses
	private bool allowInput = true;
	
	// other scripts
	private inputGameProcess processInput;

	#endregion

	#region Initialization

	// Use this for initialization
	void Start () {
		
		// fill the list of bools for the fingers
		fingerDown = new bool[MAX_TOUCHES];
		fingerDragging = new bool[MAX_TOUCHES];
		fingerDownOnCollider = new bool[MAX_TOUCHES];
		fingerDownOnGui = new bool[MAX_TOUCHES];
		
		dragObjects = new draggableObject[MAX_TOUCHES];
		
		for (int i = 0; i < MAX_TOUCHES; i = i + 1) {
			fingerDown[i] = false;
			fingerDragging[i] = false;
			fingerDownOnCollider[i] = false;
			fingerDownOnGui[i] = false;
		}
		
		// find and store process script
		processInput = GetComponent<inputGameProcess>();
	}
	
	/// <summary>
	/// Handlers are attached only while enabled so a disabled object gets no events.
	/// </summary>
	void OnEnable() {
		IT_Gesture.onTouchE += InputTouchesOnTouch;
		IT_Gesture.onTouchDownE += InputTouchesOnTouch;
		IT_Gesture.onTouchUpE += InputTouchesOnTouch;
		IT_Gesture.onMouse1DownE += InputTouchesOnMouseDown;
		IT_Gesture.onMouse1UpE += InputTouchesOnMouseUp;
		IT_Gesture.onMouse1E += InputTouchesOnMouseDrag;
	}
	
	void OnDisable() {
		IT_Gesture.onTouchE -= InputTouchesOnTouch;
		IT_Gesture.onTouchDownE -= InputTouchesOnTouch;
		IT_Gesture.onTouchUpE -= InputTouchesOnTouch;
		IT_Gesture.onMouse1DownE -= InputTouchesOnMouseDown;
		IT_Gesture.onMouse1UpE -= InputTouchesOnMouseUp;
		IT_Gesture.onMouse1E -= InputTouchesOnMouseDrag;
	}
	
	// touch input
	
	void InputTouchesOnTouch(Touch touch) {
		
		int fingerIdInt = touch.fingerId;
	
		// catch for devices with no touch that send invalid fingerId
		if (fingerIdInt < 0) {
			return;
		}

		// Ids of MAX_TOUCHES or more would index past the arrays.
		if (touch.fingerId < MAX_TOUCHES) {

			// check which touchpoint has this id, and set it as pressed
			if (touch.phase == TouchPhase.Began) {
				
				fingerDown[fingerIdInt] = true;

				touchedDown(touch.position, touch.fingerId);
			}
			
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
				
				fingerDown[fingerIdInt] = true;
				
				touchedMoved(touch.position, touch.fingerId);
			}
			
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				
				fingerDown[fingerIdInt] = false;
				
				touchedUp(touch.position, touch.fingerId);
			}
		}	
	}
	
	// mouse input

	void InputTouchesOnMouseDown(Vector2 pos) {
		// The mouse is treated as finger 0, so it shares slots with the first touch.
		touchedDown(pos, 0);
		fingerDown[0] = true;
	}

	void InputTouchesOnMouseDrag(Vector2 pos) {
		touchedMoved(pos, 0);
		fingerDown[0] = true;
	}

	void InputTouchesOnMouseUp(Vector2 pos) {
		touchedUp(pos, 0);
		fingerDown[0] = false;
	}

	// Set whether to allow input at the moment
	public void setAllowInput(bool b) {
		allowInput = b;
	}
	#endregion

	
	// Update is called once per frame
	void Update () {
		
		float timeCount = Time.timeSinceLevelLoad;
		
		fingerTouchingScreen = false;
		for (int i = 0; i < MAX_TOUCHES; i = i+1) {
			if (fingerDown[i]) {
				fingerTouchingScreen = true;
				break;		// only need one to finish this
			}
		}
		
		fingerDraggingItem = false;
		for (int i = 0; i < MAX_TOUCHES; i = i+1) {
			if (fingerDragging[i]) {
				fingerDraggingItem = true;
				break;		// only need one to finish this
			}
		}


		// Menu button presses
		if (Input.GetKey("escape")) {
			isEscapePressed = true;
		}
		
		if (!Input.GetKey("escape")) {
			if (isEscapePressed) {
				pressedBack();
			}
			isEscapePressed = false;
		}

	}
	
	#region Updates

	// update the user has touched the screen
	void touchedDown(Vector2 pos, int touchId) {
		
		// While input is locked (e.g. during the sun animation) nothing is recorded, including
		// drags starting or ending.
		if (allowInput == false) {
			return;
		}

		// first general stuff that applies to entire game
		bool processedGuiOnly = processInputForGui(pos,1,touchId);
		if (processedGuiOnly) {
			fingerDownOnGui[touchId] = true;
			return;
		}

		// now input that applies to specific part of the game
		
		// convert to world coordinates
		Vector3 wp = cameraGame.ScreenToWorldPoint(pos);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		
		// send a ray from the camera through the touch point
		RaycastHit2D[] touchHitArray = Physics2D.RaycastAll(touchPos, Vector2.zero, Mathf.Infinity, layerMask.value);

		if (touchHitArray.Length > 0) {

			bool foundItemDraggable = false;
			bool foundItemTouchable = false;
			bool foundItemGui = false;
			int iGui = -1;
			int iDraggable = -1;
			int iTouchable = -1;

			bool foundItem = false;
	
			// Only the first hit of each tag is kept; hit order decides which object gets dragged.
			for (int i=0; i<touchHitArray.Length; i++) {

				// find the gameobject the touch raycast has hit and assign it to its own variable
				if(touchHitArray[i].collider.gameObject.CompareTag("draggableObject")) {
					if (foundItemDraggable == false) {
						foundItemDraggable = true;
						foundItem = true;
						iDraggable = i;					
					}

				}
				
				// find out if this is a gui or a different object
				if(touchHitArray[i].collider.gameObject.CompareTag("gui")) {
					if (foundItemGui == false) {				
						foundItemGui = true;
						foundItem = true;
						iGui = i;
					}
				}
				
				if(touchHitArray[i].collider.gameObject.CompareTag("touchable")) {
					if (foundItemTouchable == false) {				
						foundItemTouchable = true;
						foundItem = true;
						iTouchable = i;
					}
				}
			}
			
			if (foundItem) {

				// start dragging the object if it can be dragged
				if (foundItemDraggable) {
					draggableObject cs = touchHitArray[iDraggable].transform.GetComponent<draggableObject>();
					
					if (cs) {
						dragObjects[touchId] = cs;
						dragObjects[touchId].StartDragging(touchPos, touchId);
						fingerDragging[touchId] = true;
					}
				}
				
				if (foundItemGui) {
				}
				
				if (foundItemTouchable == true) {
				}
				
		
				fingerDownOnCollider[touchId] = true;

			} else {
				// did not find a touchable item
			}
			
		} else {
			// must not have hit an object, must have just touched the backround so ignore
		}



	}
	
	// update the user is dragging 
	void touchedMoved(Vector2 pos, int touchId) {
		
		
		if (allowInput == false) {
			return;
		}

		// process gui input
		bool processedGui = processInputForGui(pos,2,touchId);
		
		// Once the finger leaves GUI elements it is marked off the GUI and handled as a world
		// touch.
		if (!processedGui)
			fingerDownOnGui[touchId] = false;
		
		if (processedGui) {
			return;
		}

		// let the process script know the finger is not on the gui
		processInput.notTouchingGui(touchId);
		
		// convert to world coordinates
		Vector3 wp = cameraGame.ScreenToWorldPoint(pos);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		
		if (fingerDragging[touchId]) {
			// if dragging an object, move it along with the finger
			
			if(dragObjects[touchId]) {
				dragObjects[touchId].UpdateDragging(touchPos, touchId);
			}
		} else {
			// not dragging any objects
		}


	}
	
	// update the user has lifted off the screen
	void touchedUp(Vector2 pos, int touchId) {
		
		if (allowInput == false) {
			return;
		}

		// process gui input
		bool processedGui = processInputForGui(pos, 3, touchId);
		
		if (!processedGui) {
			fingerDownOnGui[touchId] = false;
		} else {
			fingerDownOnGui[touchId] = false;
			return;
		}

		// convert to world coordinates
		Vector3 wp = cameraGame.ScreenToWorldPoint(pos);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		
		// check if was dragging an object around
		if (fingerDragging[touchId]) {
			dragObjects[touchId].StopDragging(touchPos, touchId);
			fingerDragging[touchId] = false;
			dragObjects[touchId] = null;
		} else {
			
			// just check if you put your finger down on the object, and char wasnt moved...
			
			// send a ray from the camera through the touch point
			RaycastHit2D[] touchHitArray = 
				Physics2D.RaycastAll(touchPos, Vector2.zero, 
				                     Mathf.Infinity, layerMask.value);

			bool foundItem = false;
			bool succeeded = false;
			
			int iItem = -1;
			
			// something was touched from the list, find which thing it was one by one
			for (int i=0; i<touchHitArray.Length; i++) {

				bool isFirework = touchHitArray[i].collider.gameObject.CompareTag("firework");
				bool isTouchable = touchHitArray[i].collider.gameObject.CompareTag("touchable");

				// find the gameobject the touch raycast has hit and work out what to do
				if(isFirework || isTouchable) {
					if (foundItem == false) {
						foundItem = true;
						succeeded = true;
						iItem = i;
					}
				}
				
				// The first match is handled once, and the later hits are left alone.
				if (succeeded) {
					// do whatever needs to be done with the colliders

					processInput.touchableUp(touchHitArray[iItem].transform);
					break;

				} else {
					// did not find item in raycast
				}

			}			
			
		}	// end not dragging between objects	
		
		fingerDownOnCollider[touchId] = false;
	}

	// process any gui touching
	bool processInputForGui(Vector2 pos, int touchType, int touchId) {
		
		bool foundItem = false;
		
		// convert to world coordinates
		Vector3 wp = cameraGui.ScreenToWorldPoint(pos);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		
		int iItem = -1;
		bool succeeded = false;
		
		// do a raycast hit test
		RaycastHit2D[] touchHitArray = Physics2D.RaycastAll(touchPos, Vector2.zero, Mathf.Infinity, layerMaskGui.value);
		
		if (touchHitArray.Length > 0) {
			
			bool foundItemGui = false;
			
			// something was touched from the list, loop through and find what it was
			for (int i=0; i<touchHitArray.Length; i++){
				// find out if this is a gui or a different object
				if(touchHitArray[i].collider.gameObject.CompareTag("gui")) {
					
					if (foundItemGui == false) {				
						foundItemGui = true;
						foundItem = true;
						iItem = i;
						break;
					}	// end if not found
				
				}	// end if gui
			}	// end for i
			
			if (foundItemGui == true) {
				
				string strGui = touchHitArray[iItem].transform.name;
				
				// keep track that one was found
				succeeded = true;
				
				if (processInput) {
					if (touchType == 1)
						processInput.touchedDownGui(touchHitArray[iItem].transform, pos, touchId);
					if (touchType == 2)
						processInput.touchedMovedGui(touchHitArray[iItem].transform, pos, touchId);
					if (touchType == 3)
						processInput.touchedUpGui(touchHitArray[iItem].transform, pos, touchId);
				}
				
			} else {
				// no gui item found in raycast
			}
			
		} else {
			
			// must not have hit an object, must have just touched the backround so ignore
			
		}
		
		
		return succeeded;
	}
	
	// hard coded back button
	void pressedBack() {
		// pass to process section
		if (processInput)
			processInput.pressedHardwareBack();
	}

	#endregion
}
