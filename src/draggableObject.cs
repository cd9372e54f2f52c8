/*
 * Makes a shape draggable by touch. StartDragging, UpdateDragging and StopDragging set a target
 * that Update eases the body toward while reporting positions to buildController. A drop over a
 * collider tagged "firework" tweens the object into the firework's mouth, and 0.3 seconds later
 * Update reports the drop and hides the object. A drop elsewhere re-enables its touch collider and
 * sends it to the back. Reset restores position, physics and colour and grows it back in.
 */
using UnityEngine;

public class draggableObject : MonoBehaviour 
{
	private bool allowDragging = true;


	Rigidbody2D myRigidbody;
	CircleCollider2D myColliderTouch;
	Transform myTransform;

	bool beingDragged;
	bool isOverCharacter;

	Vector3 targetPos;
	Vector3 startPos;
	
	/// <summary>
	/// Set once the delayed drop report has fired; cleared by StartDragging, hide and show.
	/// </summary>
	bool droppedOnPlayer;

	public draggableShape dragShape;

	bool isFood;
	bool isBodyPart;
	
	float timeDroppedOnPlayer;
	/// <summary>
	/// Set by StopDragging over the firework; Update waits on it before reporting the drop.
	/// </summary>
	bool triggerDroppedOnPlayer;

	float timeSpawned;

	Vector2 droppedOnPlayerPos;

	int droppedOnPlayerTouchId;

	Vector3 scaleStart;

	bool isOnCamera;
	Vector2 posTwoDee;
	Vector3 moveVector;

	float moveSpeed;
    Vector3 diff;

	float moveSpeedMin;
    float moveSpeedMax;

	float distanceToTarget;
	public float lerpSpeed = 0.1F;
	
	tk2dSprite spriteMain;
    tk2dSprite spriteBubble;


	Transform transSpriteMain;
    Transform transSpriteBubble;

	float timeLastWaterSound;

	float linearDrag;
	float timeOnCamera;
	bool inBog;

	private Vector3 velocityZero = Vector3.zero;

	void Awake () 
	{
       	moveSpeed = 0;
		moveSpeedMin = 100;
		moveSpeedMax = 800;
		lerpSpeed = 0.2f;

		myRigidbody = GetComponent<Rigidbody2D>();

		myTransform = GetComponent<Transform>();
		targetPos = Vector3.zero;
		dragShape = GetComponent<draggableShape>();

		// Use the biggest collider in list for touch tolerance
		var cols = GetComponents<CircleCollider2D>();
		int n = -1;
		float biggestRadius = 0;
		
		for(int i = 0; i < cols.Length; i++)
		{
			float r = cols[i].radius;
			if(r > biggestRadius)
			{
				biggestRadius = r;
				n = i;
			}
		}

		if(n > -1)
		{
			myColliderTouch = cols[n];
		}

		if(myColliderTouch)
		{
			// The chosen collider is then forced to radius 1, whatever it was. For radii 0.5 and
			// 0.8, the 0.8 collider becomes 1.
			myColliderTouch.radius = 1f;
		}


		if(myTransform)
		{
            scaleStart = myTransform.localScale;
			// Start position captured here is where Reset returns the object.
			startPos = myTransform.position;
		}
		
        transSpriteMain = transform.Find("Sprite");
        transSpriteBubble = transform.Find("bubble");
		if (transSpriteMain)
        {
            spriteMain = transSpriteMain.GetComponent<tk2dSprite>();
        }

        if (transSpriteBubble)
        {
            spriteBubble = transSpriteBubble.GetComponent<tk2dSprite>();
        }
    }

	void Update () 
	{
		if(beingDragged)
		{
            diff = targetPos - myTransform.position;

			distanceToTarget = Vector3.Distance(myTransform.position, targetPos);
			float distNormal = distanceToTarget / 5.0f;
			moveSpeed = distNormal * moveSpeedMax;
			moveSpeed = Mathf.Clamp(moveSpeed, moveSpeedMin, moveSpeedMax);

            moveVector = diff * moveSpeed * Time.deltaTime;

			// Eases a fifth of the remaining distance each frame through the rigidbody, so physics
			// contacts follow the drag.
			Vector3 pos = Vector3.Lerp(transform.position, targetPos, lerpSpeed);
			myRigidbody.MovePosition(pos);
		}
		
		if(triggerDroppedOnPlayer)
		{
			float tSec = Time.timeSinceLevelLoad;
			float myTime = 0.3f;
		
			// The 0.3 second wait gives the 0.2 second tween to the mouth time to finish before
			// the drop is reported and the object hidden.
			if(tSec - timeDroppedOnPlayer > myTime)
			{
				droppedOnPlayer = true;
				triggerDroppedOnPlayer = false;
				buildController.Instance.droppedOnFirework(myTransform, posTwoDee);
                soundManager.Instance.PlaySoundAndForget("eat", 1f, 1f, 0f);
				hide();
			}
		}
	}

	public void Reset()
	{
        if (myRigidbody)
        {
            myRigidbody.gravityScale = 0;
            myRigidbody.velocity = velocityZero;
        }
		


		
			myTransform.localScale = scaleStart;

        myTransform.position = startPos;
		timeSpawned = Time.timeSinceLevelLoad;
		show();
        
        timeOnCamera = Time.timeSinceLevelLoad;
        
      
		
		if(dragShape)
		{
			dragShape.resetColour();
		}
		
		// Starting at zero scale lets the tween that follows grow the object in.
		myTransform.localScale = Vector3.zero;
		
		myTransform.scaleTo(1, 1);
	}

	void deSpawn()
	{
	}
	
	public void StartDragging(Vector2 pos, int touchId)
	{
		if(!allowDragging)
		{
			return;
		}
		
		
		
		if(!beingDragged)
		{
            soundManager.Instance.PlaySoundAndForget("objectPickup", 1f, 1f, 0f);

			bringToFront();

        	if(myColliderTouch)
		    {
			    // The touch collider stays off while dragging and is turned back on only for a
			    // drop away from the firework.
			    myColliderTouch.enabled = false;
		    }

			setPosition(pos);

			
			 beingDragged = true;
		
			droppedOnPlayer = false;
			
			if(myRigidbody)
			{
				myRigidbody.gravityScale = 0;
				// Rotation is frozen and motion cleared so the object follows the finger exactly.
				myRigidbody.fixedAngle = true;
				myRigidbody.velocity = Vector3.zero;
				myRigidbody.angularVelocity = 0;
                linearDrag = 0;
                myRigidbody.drag = linearDrag;

			}

            posTwoDee.x = myTransform.position.x;
            posTwoDee.y = myTransform.position.y;

            buildController.Instance.draggingObject(posTwoDee);
		}
	}
	
	public void UpdateDragging(Vector2 pos, int touchId)
	{
		if(!allowDragging)
		{
			return;
		}



		
		setPosition(pos);


        posTwoDee.x = myTransform.position.x;
        posTwoDee.y = myTransform.position.y;

        buildController.Instance.draggingObject(posTwoDee);
    }
	
	public void disableDragging()
	{
        allowDragging = false;
        myRigidbody.velocity = Vector3.zero;
        myRigidbody.angularVelocity = 0;
    }
	
	public void StopDragging(Vector2 pos, int touchId)
	{



		if(beingDragged)
		{
			setPosition(pos);
			
			beingDragged = false;


            // isOverCharacter is maintained by the trigger callbacks against colliders tagged
            // "firework".
            if (isOverCharacter)
            {
                bool canPlaceObject = true;


                if (canPlaceObject)
                {
                    triggerDroppedOnPlayer = true;
                    timeDroppedOnPlayer = Time.timeSinceLevelLoad;

                    Vector3 mouthPos = buildController.Instance.GetCurrentFireworkMouthPos();

                    myTransform.positionTo(0.2f, mouthPos);
                    // The object shrinks to nothing as it tweens to the mouth, ahead of the
                    // delayed hide in Update.
                    myTransform.scaleTo(0.3f, 0);



                    droppedOnPlayerPos = pos;
                    droppedOnPlayerTouchId = touchId;
                }
            }

            // if not dropped on
            else
            {
                soundManager.Instance.PlaySoundAndForget("objectDrop", 1f, 1f, 0f);

                if (myColliderTouch)
                {
                    myColliderTouch.enabled = true;
                }

                posTwoDee.x = myTransform.position.x;
                posTwoDee.y = myTransform.position.y;

                buildController.Instance.droppedObjectAwayPlayer(posTwoDee);

                sendToBack();
                
			}
				
			if(myRigidbody)
			{
				
				myRigidbody.fixedAngle = false;
                // Rotation is released again and velocity cleared after either kind of drop.
                myRigidbody.drag = linearDrag * 10;
				myRigidbody.velocity = velocityZero;
				
			}
		}
	}
	
	public bool getIsBeingDragged()
	{
		return beingDragged;
	}
	
	 /// <summary>
	 /// Targets one unit above the touch, so a touch at (2, 3) aims at (2, 4) and the finger does
	 /// not cover the shape.
	 /// </summary>
	 void setPosition(Vector2 pos)
	{

		targetPos.x = pos.x;
		targetPos.y = pos.y;
			
        targetPos.y=targetPos.y+1;
	}
	
	private void bringToFront()
	{
		orderSprite("draggableBodyParts");
	}
	
	private void sendToBack()
	{
		orderSprite("ground");
	}
	
	void orderSprite(string tname)
	{
        if (transSpriteMain)
        {
            transSpriteMain.GetComponent<Renderer>().sortingLayerName = tname;
        }

        if (transSpriteBubble)
        {
            transSpriteBubble.GetComponent<Renderer>().sortingLayerName = tname;
        }
	}

    /// <summary>
    /// Enter and Stay set the flag and Exit clears it, but only for colliders tagged "firework".
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        checkOverCharacter(other, true);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        checkOverCharacter(other, true);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        checkOverCharacter(other, false);
    }

    void checkOverCharacter(Collider2D other, bool result)
    {
        if (other.gameObject.CompareTag("firework"))
        {
            isOverCharacter = result;
        }
    }


	/// <summary>
	/// Deactivates the whole GameObject; Reset re-enables dragging and the collider through show.
	/// </summary>
	public void hide()
	{
		allowDragging = false;
		
		if(myColliderTouch)
		{
			myColliderTouch.enabled = false;
		}
		
		droppedOnPlayer = false;
		
		this.gameObject.SetActive(false);
	}
	
	public void show()
	{
		allowDragging = true;
		
		if(myColliderTouch)
		{
			myColliderTouch.enabled = true;
		}
		
		droppedOnPlayer = false;
	
        if (myRigidbody)
        {
            myRigidbody.isKinematic = false;
        }

        sendToBack();

        linearDrag = 0;

        if (myRigidbody)
        {
            myRigidbody.drag = linearDrag;
        }
    }
	
	/// <summary>
	/// Random sideways impulse between -5 and 5, always 5 upward.
	/// </summary>
	public void pushAway()
	{
        float pushORpull = Random.Range(-5f, 5f);

		Vector2 pushVel = new Vector2(pushORpull, 5);

        if (myRigidbody)
        {
            myRigidbody.AddForce(pushVel, ForceMode2D.Impulse);
        }
	}
	
    public bool isDroppedOnPlayer()
    {
        return droppedOnPlayer;
    }
	public bool isDragging()
	{
		return beingDragged;
	}
}
