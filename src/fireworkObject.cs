/*
 * A firework built from tk2d sprites with an optional face, taken from and returned to the
 * PoolBoss pool. OnSpawned resets a spawned copy to full size, white colours and no pattern, shows
 * a single random wick and measures the positioning offsets. Other code then colours it through
 * setBodyColour, setPattern and setCap, and reads the colours and have-set flags back.
 * configForStorageButton shrinks it for display on a storage button, and the remaining methods
 * pass face reactions on to faceController.
 */
using UnityEngine;


public class fireworkObject : MonoBehaviour
{

    public tk2dSprite spriteBody;
    public GameObject objCap;
    public GameObject objPattern;
    public GameObject [] objWicks;
    public tk2dSprite spriteCap;
    public Transform middleTransform;
    public Transform buttonOffesetTransform;
    public string patternName;
    public GameObject bodyCollider;
    public tk2dSprite spritePlasticPart;
    public int patternNumOne;
    public int patternNumTwo;
    public faceController myFace;



    private Transform myTransform;
    private Transform myParent;
    private fireworkSorter mySorter;
    private Vector3 middleOffset;
    private Vector3 buttonOffset;
    public tk2dSprite spritePattern;
    private int whichWick;
    private int nWicks;
    public int whichCap;
    public Color colBody;
    public Color colPattern;
    public Color colCap;
    public int patternNumber;
    public bool haveSetColBody;
    public bool haveSetColCap;
    public bool haveSetColPattern;


    void Awake()
    {
        myTransform = GetComponent<Transform>();

    }



    void OnSpawned()
    {
        if (myTransform)
        {
            scaleFirework(1f);
        }

        if (!mySorter)
        {
            mySorter = GetComponent<fireworkSorter>();
        }

        if (spriteBody)
        {
            setCol(spriteBody, Color.white);
        }

        if (spriteCap)
        {
            setCol(spriteCap, Color.white);
        }

        if (spritePattern)
        {
            setCol(spritePattern, Color.white);
        }

        // The offsets are measured after scaleFirework(1f), so they hold full-size distances that
        // setPosition and setPositionButton then multiply by a scale.
        middleOffset = myTransform.position - middleTransform.position;
        buttonOffset = myTransform.position - buttonOffesetTransform.position;


        if (objCap)
        {
            if (!spriteCap)
            {
                spriteCap = objCap.GetComponent<tk2dSprite>();
            }

        }

        // A copy from the pool starts uncoloured and with no pattern, as a new one does; white
        // sets no flag below.
        haveSetColBody = false;
        haveSetColCap = false;
        haveSetColPattern = false;
        patternNumber = 0;
        colCap = Color.white;
        // Keeps the current cap number, so a reused copy keeps its cap shape but turns white.
        setCap(colCap, whichCap);
        setBodyColour(Color.white);


        if (objPattern)
        {
            if (!spritePattern)
            {
                spritePattern = objPattern.GetComponent<tk2dSprite>();
            }
            objPattern.SetActive(false);
        }

        nWicks = objWicks.Length;
        // The integer Random.Range excludes its upper bound, so with three wicks the pick is 0, 1
        // or 2, and only that wick is shown.
        whichWick = Random.Range(0, nWicks);
        for (int i = 0; i < nWicks; i++)
        {
            bool activeIt = false;
            if (i == whichWick)
            {
                activeIt = true;
            }
            objWicks[i].SetActive(activeIt);
        }

        if (mySorter)
        {
            mySorter.moveToFireworkLayer();
        }



    }

    public void despawn()
    {
        if (myTransform)
        {
            DarkTonic.CoreGameKit.PoolBoss.Despawn(myTransform, false);
        }
    }

    public void configForStorageButton()
    {
        // The parent's position is used as the button position, so the object must already be
        // parented before this call.
        myParent = myTransform.parent;
        if (mySorter)
        {
            mySorter.moveToGuiLayer();
        }

        whichWick = Random.Range(0, nWicks);
        for (int i = 0; i < nWicks; i++)
        {
            // No wick is shown on a storage button.
            objWicks[i].SetActive(false);
        }

        float scaleBy = 0.5f;

        scaleFirework(scaleBy);

        // Example: with a button offset of (0, -2, 0) measured at full size and a scale of 0.5,
        // the firework sits at the parent position plus (0, -1, 0).
        setPositionButton(myParent.position,scaleBy);
        if(myFace)
        {
            myFace.setLookUpMode(true);
        }

        hideBodyCollider();
    }

    public void hideBodyCollider()
    {
        if (bodyCollider)
        {
            bodyCollider.SetActive(false);
        }


    }

    public void showBodyCollider()
    {
        if (bodyCollider)
        {
            bodyCollider.SetActive(true);
        }
    }

    public Transform getTransform()
    {
        return myTransform;
    }


    public void scaleFirework(float f)
    {
        if (myTransform)
        {
            myTransform.localScale = new Vector3(f, f, 1f);
        }

        if (myFace)
        {
            myFace.setScale(f);
        }
       
    }


    public void setPosition(Vector3 pos, bool middle, float scale = 1f)
    {
        if (middle)
        {
            myTransform.position = pos + middleOffset * scale;
        }
        else {
            myTransform.position = pos;
        }
    }

    public void setPositionButton(Vector3 pos, float scale = 1f)
    {

        myTransform.position = pos + buttonOffset * scale;

    }

    public void setPattern(Color col, int n)
    {

        colPattern = col;
        // The cap always takes the pattern colour, and setCapColour does not set haveSetColCap.
        setCapColour(col);
        // White counts as no colour, so the have-set flags only turn true for a non-white colour.
        // Within this class, only OnSpawned clears them.
        if (col != Color.white)
        {
            haveSetColPattern = true;
        }


        // A number that matches neither patternNumOne nor patternNumTwo leaves the pattern hidden
        // and patternNumber unchanged. If both fields are equal, the second branch runs last and
        // its sprite wins.
        if (n == patternNumOne)
        {
            if (spritePattern)
            {
                // Sprite names are built by appending 1 or 2 to patternName, so the sprite
                // collection needs both entries.
                spritePattern.SetSprite(patternName + "1");
                spritePattern.color = col;
            }
            if (objPattern)
            {
                objPattern.SetActive(true);
            }
            patternNumber = n;
        }

        if (n == patternNumTwo)
        {
            if (spritePattern)
            {
                spritePattern.SetSprite(patternName + "2");
                spritePattern.color = col;
            }
            if (objPattern)
            {
                objPattern.SetActive(true);
            }
            patternNumber = n;
        }
    }

    public void setBodyColour(Color col)
    {

        colBody = col;

        if (col != Color.white)
        {
            haveSetColBody = true;
        }


        if (spriteBody)
        {
            setCol(spriteBody, col);
        }

        if(myFace)
        {
            myFace.setColour(col);
        }

        if (spritePlasticPart)
        {
            Color mycol = col;
            // The plastic part is a 25% darker shade of the body with its alpha kept, so (0.8,
            // 0.4, 1.0) becomes (0.6, 0.3, 0.75).
            mycol.r = mycol.r * 0.75f;
            mycol.g = mycol.g * 0.75f;
            mycol.b = mycol.b * 0.75f;

            spritePlasticPart.color = mycol;
        }

    }

    public void setCapColour(Color col)
    {
        // Without a cap sprite, colCap keeps its old value.
        if (spriteCap)
        {
            spriteCap.color = col;
            colCap = col;
        }
    }

    public void setCap(Color col, int n)
    {
        if (col != Color.white)
        {
            haveSetColCap = true;
        }

        if (spriteCap)
        {
            whichCap = n;
            // The sprite name is "cap" followed by the number, so n = 3 gives cap3. whichCap only
            // changes when a cap sprite exists.
            spriteCap.SetSprite("cap" + n);
            spriteCap.color = col;
            colCap = col;
        }
    }



    public void openEyes()
    {
        if (myFace)
        {
            myFace.openEyes();
        }
    }

    public void closeEyes()
    {
        if (myFace)
        {
            myFace.closeEyes();
        }
    }

    public void ouch()
    {
        if (myFace)
        {
            myFace.ouch();
        }
    }

    public void draggingObject(Vector2 pos)
    {
        if (myFace)
        {
            myFace.draggingObject(pos);
        }
    }

    public void droppedObjectOnPlayer(Vector2 pos)
    {
        if (myFace)
        {
            // The face eats and then stops looking at the dragged object.
            myFace.eat();
            myFace.stopLookingAt();
        }
    }

    public void droppedObjectAwayPlayer(Vector2 pos)
    {
        if (myFace)
        {
            myFace.closeMouth();
            myFace.stopLookingAt();
        }
    }

    public Vector3 getMouthPos()
    {
        return myFace.getMouthPos();
    }

    public void setMouthParticleColour(Color col)
    {
       myFace.setMouthParticleColour(col);
    }



    /// <summary>
    /// Guards against null so that sprites left unassigned in the inspector are skipped.
    /// </summary>
    void setCol(tk2dSprite insprite, Color col)
    {
        if (insprite)
        {
            insprite.color = col;
        }

    }


}
