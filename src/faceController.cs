/*
 * Routes face commands to an eye manager and a mouth controller found through inspector references
 * in Awake, and skips either part when it is missing. Awake starts the eyes in their open idle
 * state. Most expressions pair an eye action with a mouth action. Dragging fixes the gaze on the
 * pointer and opens the mouth, while ouch, idle and eat reopen the eyes before the matching mouth
 * animation.
 */
using UnityEngine;

public class faceController : MonoBehaviour
{
    public Transform mouthTransform;
    mouthController mouthScript;

    public GameObject eyeMan;
    eyeManager eyeManScript;


	void Awake ()
    {
        if (eyeMan)
        {
            eyeManScript = eyeMan.GetComponent<eyeManager>();
        }

        if (eyeManScript)
        {
            eyeManScript.idle();
        }
        
        if (mouthTransform)
        {
            mouthScript = mouthTransform.GetComponent<mouthController>();
        }
     }


    public void draggingObject(Vector2 pos)
    {
        if (eyeManScript)
        {
            // This is called on each drag update. Each call refreshes the gaze timer in lookAt, so
            // wandering stays suspended until stopLookingAt is called.
            eyeManScript.lookAt(pos);
        }

        if (mouthScript)
        {
            mouthScript.openMouth();
        }
    }



    public void ouch()
    {
        if (eyeManScript)
        {
            eyeManScript.idle();
        }

        if (mouthScript)
        {
            mouthScript.Ouch();
        }
    }


    public void idle()
    {
        if (eyeManScript)
        {
            eyeManScript.idle();
        }

        if (mouthScript)
        {
            mouthScript.idle();
        }
    }


    public void eat()
    {
        if (eyeManScript)
        {
            eyeManScript.idle();
        }

        if (mouthScript)
        {
            mouthScript.eat();
        }
    }

    public void closeMouth()
    {
        if (mouthScript)
        {
            mouthScript.closeMouth();
        }
    }

    public void setColour(Color col)
    {
        if (eyeManScript)
        {
            eyeManScript.setEyelidColour(col);
        }
    }



    public void openEyes()
    {
        if (eyeManScript)
        {
            eyeManScript.openEyes();
        }
    }

    public void closeEyes()
    {
        if (eyeManScript)
        {
            eyeManScript.closeEyes();
        }
    }


    public Vector3 getMouthPos()
    {
        // Unlike the forwarding methods, this method and setMouthParticleColour have no presence
        // check, so they need the mouth reference to be set.
        return mouthTransform.position;
    }

    public void setScale(float f)
    {
        if (eyeManScript)
        {
            eyeManScript.setScale(f);
        }
    }


    public void setLookUpMode(bool b)
    {
        if (eyeManScript)
        {
            eyeManScript.setLookUpMode(b);
        }
    }

    public void stopLookingAt()
    {
        if (eyeManScript)
        {
            eyeManScript.stopLookingAt();
        }
    }


    public void setMouthParticleColour(Color col)
    {
        mouthScript.setMouthParticleColour(col);
    }
}
