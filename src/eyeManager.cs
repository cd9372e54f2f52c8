/*
 * Animates a set of eyes. While the eyes are open, each frame checks two timers: one sends every
 * eye a new random target around this object every 2 to 5 seconds, unless lookAt has fixed the
 * gaze, and the other blinks every eye every 2 to 4 seconds. Random.Range with ints excludes its
 * upper bound, so (2, 6) gives 2 to 5 and (2, 5) gives 2 to 4. Closing the eyes makes Update
 * return early, which pauses both timers until openEyes runs. lookAt holds the gaze until
 * stopLookingAt hands control back to the random wander.
 */
using UnityEngine;

public class eyeManager : MonoBehaviour
{
    public eyeController[] eyes;
    private int numEyes;

    private float timeLastMoved;
    private int secondsBetweenEyeTargetChange;
    private Vector2 randomTargetPos;

    private float timeLastBlink;
    private int timeBetweenBlinks = 2;

    private bool eyesAreOpen = true;
    private bool isLookingAtTarget;

    private Transform myTransform;

    private bool lookUpMode;

    private string numberName = string.Empty ;
    void Awake()
    {
        myTransform = GetComponent<Transform>();
        numEyes = eyes.Length;
        // This is the first wander interval. timeLastMoved starts at 0, so the first random target
        // comes this many seconds after the level loads.
        secondsBetweenEyeTargetChange = Random.Range(2, 6);
        randomTargetPos = Vector3.zero;

        if (myTransform)
        {
            numberName = myTransform.parent.name;
        }

        for (int i = 0; i < numEyes; i++)
        {
            if (eyes[i])
            {
                eyes[i].Init();
            }
        }
    }

    void Update()
    {
        
        float time = Time.timeSinceLevelLoad;
        if (!eyesAreOpen) { return; }
        if (!isLookingAtTarget)
        {
            if (time - timeLastMoved > secondsBetweenEyeTargetChange)
            {
                newRandomTarget();
            }
        }

        
        if (time - timeLastBlink > timeBetweenBlinks)
        {
            blink();
        }
    }

    public void setEyelidColour(Color col)
    {
        for (int i = 0; i < numEyes; i++)
        {
            eyes[i].setEyelidColour(col);
        }
    }

    public void idle()
    {
        openEyes();
    }

    public void happy()
    {
        closeEyes();
    }

    public void sad()
    {
        closeEyes();
    }

    public void setScale(float f)
    {
        for (int i = 0; i < numEyes; i++)
        {
            if (eyes[i])
            {
                eyes[i].setScale(f);
            }
        }
    }

    public void setLookUpMode(bool b)
    {
        lookUpMode = b;
    }

    public void lookAt(Vector2 pos)
    {
        // Each call restarts the wander clock, so repeated calls keep the stored time current.
        timeLastMoved = Time.timeSinceLevelLoad;
        isLookingAtTarget = true;
        setTarget(pos);
    }

    public void stopLookingAt()
    {
        isLookingAtTarget = false;
        // The interval of 1 is measured from the last lookAt call, so the eyes start wandering
        // about one second after the gaze was last set.
        timeBetweenBlinks = 2;
        secondsBetweenEyeTargetChange = 1;
    }

    private void blink()
    {
        timeLastBlink = Time.timeSinceLevelLoad;
        for (int i = 0; i < numEyes; i++)
        {
            if (eyes[i])
            {
                eyes[i].blink();
            }
        }
        timeBetweenBlinks = Random.Range(2, 5);
    }

    private void newRandomTarget()
    {
        if (myTransform)
        {
            // Look-up mode keeps targets mostly above this object, with an x offset in -1..2 and a
            // y offset in 0..5; from (0, 0) it might give (0.5, 3). Otherwise both offsets range
            // over ±5.
            if (lookUpMode)
            {
                randomTargetPos.x = myTransform.position.x + Random.Range(-1f,2);
                randomTargetPos.y = myTransform.position.y + Random.Range(0f,5f);
            }
            else
            {
                randomTargetPos.x = myTransform.position.x + Random.Range(-5f, 5);
                randomTargetPos.y = myTransform.position.y + Random.Range(-5f, 5f);
            }
            
            setTarget(randomTargetPos);

            timeLastMoved = Time.timeSinceLevelLoad;
            secondsBetweenEyeTargetChange = Random.Range(2, 6);
        }
    }
    

    private void setTarget(Vector2 pos)
    {
        for (int i = 0; i < numEyes; i++)
        {
            if (eyes[i])
            {
                eyes[i].setTargetPos(pos);
            }
        }
 
    }


    public void openEyes()
    {
        eyesAreOpen = true;
        for (int i = 0; i < numEyes; i++)
        {
            eyes[i].openEyes();
        }
        // Restarting the blink clock makes the next blink wait a full interval after the eyes
        // reopen.
        timeLastBlink = Time.timeSinceLevelLoad;
    }

    public void closeEyes()
    {
        eyesAreOpen = false;
        for (int i = 0; i < numEyes; i++)
        {
            eyes[i].closeEyes();
        }
        timeLastBlink = Time.timeSinceLevelLoad;
    }
}
