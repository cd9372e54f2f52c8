/*
 * Runs the firework-building screen with five storage slots. A slot is chosen with setStorageSlot.
 * newFirework then spawns a pooled firework prefab into that slot and enters the Colour stage,
 * which lays out two colour shapes and two pattern shapes. Dropped shapes arrive through
 * droppedOnFirework, which paints the firework and the guide sprites and shows the tick button
 * once both body and pattern are set. finishedBuilding hands the firework to the slot's
 * buttonStore, while cancelBuilding and deleteFirework clear a slot; all three refresh the add
 * buttons. Update shows a hand hint after five idle seconds.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;

public class buildController : MonoBehaviour
{
    /// <summary>
    /// Single shared instance, read by draggableObject to report drags and drops.
    /// </summary>
    public static buildController Instance { get; private set; }

    public Transform[] fireworkPrefabs;
    /// <summary>
    /// One add button per storage slot, indexed like the storage arrays; refreshAddButtons reads
    /// one entry per slot.
    /// </summary>
    public GameObject[] buttonAdd;

    public GameObject  buttonTick;
    
    public buttonStore[] buttonStorage;


    public GameObject[] objectsColour;
    public GameObject[] objectsPattern;
    public GameObject[] objectsCap;


    draggableShape[] shapeColourScript;
    draggableShape[] shapePatternScript;

	public Transform[] transformObjectSpawnPos;

    public GameObject guideObject;


    public tk2dSprite spriteGuideTail;
    public tk2dSprite spriteGuideExplosion;


    /// <summary>
    /// The three storage arrays below are parallel and indexed by zero-based slot; Awake replaces
    /// any inspector values with five empty slots.
    /// </summary>
    public fireworkObject[] fireworkStorageScript;
    
    public Transform[] fireworkStorageTransform;
    
    
    /// <summary>
    /// Prefab index that was spawned into each slot, from 0 to 5; 0 also marks a cleared slot.
    /// </summary>
    public int[] fireworkStorageWhichNumber;

    /// <summary>
    /// Zero-based, while setStorageSlot receives a one-based number.
    /// </summary>
    int currentStorageSlot = 0;

    /// <summary>
    /// Holds choice - 1 briefly, then the category 0 to 3 that newFirework uses to pick a prefab.
    /// </summary>
    int currentFireworkType;
    int whichRocket;
    Vector3 fireworkBuildSpawnPos;

    float timeStageChanged;
    /// <summary>
    /// True from newFirework until the next setStorageSlot; cancelBuilding only despawns while it
    /// is set.
    /// </summary>
    bool isChangingFirework = false;

    
    /// <summary>
    /// Together with bSetPattern, tracks which drops the current build has received; both must be
    /// true before the tick button appears.
    /// </summary>
    bool bSetBody;
    bool bSetPattern;

    

    public draggableObject[] objectsColourScript;
    public draggableObject[] objectsPatternScript;




    public Transform  handTransform;

    /// <summary>
    /// Restarted by each drop and by entering the Colour stage; Update measures the five-second
    /// idle hint from it.
    /// </summary>
    float  timeLastInput;

    Vector3 handPosOffscreen;

    buildStage myBuildStage;



    bool handShowing = false;
    float timeHandShown;
	

    void Awake()
    {
        // A second controller destroys its own GameObject so Instance keeps pointing at the first.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;


        fireworkStorageScript = new fireworkObject[5];
        fireworkStorageTransform = new Transform[5];

        fireworkStorageWhichNumber = new int[5];

        fireworkBuildSpawnPos = new Vector3(-50, 0, 0);


        // Parallel to objectsColour and objectsPattern; each of those objects must carry a
        // draggableObject for resetBuilding to work.
        objectsColourScript = new draggableObject[objectsColour.Length];
        objectsPatternScript = new draggableObject[objectsPattern.Length];
		
        

        for (int i = 0; i < objectsColour.Length; i++)
        {
            objectsColourScript[i] = objectsColour[i].GetComponent<draggableObject>();
        }

        for (int i = 0; i < objectsPattern.Length; i++)
        {
            objectsPatternScript[i] = objectsPattern[i].GetComponent<draggableObject>();
        }

        guideObject.SetActive(false);
        
        
        // The hand's scene position at start doubles as its hidden position.
        handPosOffscreen = handTransform.position;
        
    }


    void Update()
    {

        float tSec = Time.timeSinceLevelLoad;

        if (myBuildStage == buildStage.Colour)
        {

            if (!handShowing)
            {
                // The hint appears only after more than five seconds without input.
                if ((tSec - timeLastInput) > 5)
                {
                    Vector3 buttonPos = handPosOffscreen;
                    bool foundButtonPos = false;

                    if (!bSetBody)
                    {

                        // The loop keeps overwriting buttonPos, so the last active colour shape is
                        // used; patterns are searched only once the body colour is set.
                        for (int i = 0; i < objectsColour.Length; i++)
                        {
                            if (objectsColour[i].activeSelf)
                            {
                                buttonPos = objectsColour[i].transform.position;
                                foundButtonPos = true;
                            }
                        }
                    }

                    else if (!bSetPattern)
                    {
                        for (int i = 0; i < objectsPattern.Length; i++)
                        {
                            if (objectsPattern[i].activeSelf)
                            {
                                buttonPos = objectsPattern[i].transform.position;
                                foundButtonPos = true;
                            }
                        }
                    }


                    if (foundButtonPos)
                    {
                        Vector3 showPos = handPosOffscreen;

                        // The hand jumps to the shape and then tweens toward the firework's mouth,
                        // miming a drag.
                        handTransform.position = buttonPos;

                        handShowing = true;
                        timeHandShown = Time.timeSinceLevelLoad;

                        if (fireworkStorageScript[currentStorageSlot])
                        {
                            showPos = fireworkStorageScript[currentStorageSlot].getMouthPos();
                            handTransform.positionTo(1, showPos);
                        }


                        
                    }
                }


            }

            else
            {
                // After 1.5 seconds the hand is hidden and the idle timer restarts, so the next
                // hint comes at least five seconds later.
                if ((tSec - timeHandShown) > 1.5f)
                {
                    handShowing = false;
                    handTransform.position = handPosOffscreen;
                    timeLastInput = Time.timeSinceLevelLoad;
                }
            }
        }
    }





    /// <summary>
    /// n is a zero-based slot index.
    /// </summary>
    public bool storageButtonHasFirework(int n)
    {
        bool result = false;

        if (fireworkStorageScript[n] != null)
        {
            result = true;
        }

        return result;
    }

    public void setStorageSlot(int n)
    {
        currentStorageSlot = n - 1;
        isChangingFirework = false;
    }

    /// <summary>
    /// choice is one-based. Choices 1 to 3 are basic rockets: choice 2 gives whichRocket 1,
    /// category 0, prefab 1. Choices 4 to 6 become categories 1 to 3 and prefabs 3 to 5: choice 5
    /// gives 4 - 2 = 2, prefab 4.
    /// </summary>
    public void newFirework(int choice)
    {
        if (buttonTick)
        {
            buttonTick.SetActive(false);
        }

        currentFireworkType = choice - 1;

        Debug.Log("currentFireworkType=" + currentFireworkType);
        
        if (currentFireworkType < 3)
        {
            whichRocket = currentFireworkType;
            currentFireworkType = 0;
            
            Debug.Log("whichRocket="+ whichRocket);
        }
        else
        {
            currentFireworkType = currentFireworkType - 2;
            Debug.Log("NEW currentFireworkType="+ currentFireworkType);
        }


        // A fresh firework needs both a body and a pattern again before the tick button shows.
        bSetBody = false;
        bSetPattern = false;

        isChangingFirework = true;

        // Basic

        if (currentFireworkType == 0)
        {
            // The prefab is taken from the pool at the origin and then moved to the build position
            // below.
            fireworkStorageTransform[currentStorageSlot] = PoolBoss.SpawnInPool(fireworkPrefabs[whichRocket], Vector3.zero, Quaternion.identity);
            fireworkStorageWhichNumber[currentStorageSlot] = whichRocket;
        }

        if (currentFireworkType == 1)
        {
            fireworkStorageTransform[currentStorageSlot] = PoolBoss.SpawnInPool(fireworkPrefabs[3], Vector3.zero, Quaternion.identity);
            fireworkStorageWhichNumber[currentStorageSlot] = 3;
        }

        if (currentFireworkType == 2)
        {
            fireworkStorageTransform[currentStorageSlot] = PoolBoss.SpawnInPool(fireworkPrefabs[4], Vector3.zero, Quaternion.identity);
            fireworkStorageWhichNumber[currentStorageSlot] = 4;
        }

        if (currentFireworkType == 3)
        {
            fireworkStorageTransform[currentStorageSlot] = PoolBoss.SpawnInPool(fireworkPrefabs[5], Vector3.zero, Quaternion.identity);
            fireworkStorageWhichNumber[currentStorageSlot] = 5;
        }





        // The pooled prefab must carry fireworkObject; the null check below only guards its
        // positioning.
        fireworkStorageScript[currentStorageSlot] = fireworkStorageTransform[currentStorageSlot].GetComponent<fireworkObject>();


        if (fireworkStorageScript[currentStorageSlot])
        {
            fireworkStorageScript[currentStorageSlot].setPosition(fireworkBuildSpawnPos, true, 1);
            fireworkStorageScript[currentStorageSlot].showBodyCollider();
        }


        
        

        // Must come after the spawn, because showShapes reads the new firework's pattern numbers.
        setStage(buildStage.Colour);
    }

    public void finishedBuilding()
    {
        guideObject.SetActive(false);
        
        // The slot's button parents the firework to itself; refreshAddButtons then hides that
        // slot's add button.
        buttonStorage[currentStorageSlot].attachFirework(fireworkStorageTransform[currentStorageSlot]);

        refreshAddButtons();
    }

    public void cancelBuilding()
    {


        // Only a firework spawned since the last slot pick goes back to the pool on cancel. A stored
        // one stays as it is.
        if (isChangingFirework)
        {
            PoolBoss.Despawn(fireworkStorageTransform[currentStorageSlot], false);
            fireworkStorageScript[currentStorageSlot] = null;
            fireworkStorageTransform[currentStorageSlot] = null;
            fireworkStorageWhichNumber[currentStorageSlot] = 0;
        }

        else
        {

        }


        // Selection falls back to slot 0 after any cancel.
        currentStorageSlot = 0;
        refreshAddButtons();
    }


    /// <summary>
    /// Called by draggableObject after its drop delay; objects without a draggableShape are
    /// ignored.
    /// </summary>
    public void droppedOnFirework(Transform inobj, Vector2 pos)
    {
        draggableShape shapeObj = inobj.GetComponent<draggableShape>();

        if (shapeObj)
        {
            // Any shape drop counts as input and restarts the hint timer.
            timeLastInput = Time.timeSinceLevelLoad;

            if (fireworkStorageScript[currentStorageSlot])
            {
                if (shapeObj.myShapeType == draggableShape.shapeType.Colour)
                {
                    // The guide tail and explosion sprites take the dropped colours, replacing the
                    // black set in showShapes.
                    fireworkStorageScript[currentStorageSlot].setBodyColour(shapeObj.myColour);
                    spriteGuideTail.color = shapeObj.myColour;
                    bSetBody = true;
                }

                if (shapeObj.myShapeType == draggableShape.shapeType.Pattern)
                {
                    fireworkStorageScript[currentStorageSlot].setPattern(shapeObj.myColour, shapeObj.whichNumber);
                    spriteGuideExplosion.color = shapeObj.myColour;
                    bSetPattern = true;
                }

                // Both colour and pattern drops tint the mouth particles, so the last drop sets
                // them.
                fireworkStorageScript[currentStorageSlot].setMouthParticleColour(shapeObj.myColour);

                fireworkStorageScript[currentStorageSlot].droppedObjectOnPlayer(pos);
            }

            else
            {
            }

            // The tick button appears only when the current build has received both a body colour
            // and a pattern.
            if (bSetBody && bSetPattern && buttonTick)
            {
                buttonTick.SetActive(true);
            }
        }

        
    }


    public void fireworkOuch()
    {
        if (fireworkStorageScript[currentStorageSlot])
        {
            fireworkStorageScript[currentStorageSlot].ouch();
        }
    }

    /// <summary>
    /// This method, droppedObjectAwayPlayer and GetCurrentFireworkMouthPos need a firework in the
    /// current slot, as they do not check for null.
    /// </summary>
    public void draggingObject(Vector2 pos)
    {
        fireworkStorageScript[currentStorageSlot].draggingObject(pos);
    }

    public void droppedObjectAwayPlayer(Vector2 pos)
    {
        fireworkStorageScript[currentStorageSlot].droppedObjectAwayPlayer(pos);
    }

    public Vector3 GetCurrentFireworkMouthPos()
    {
        return fireworkStorageScript[currentStorageSlot].getMouthPos();
    }


    public enum buildStage
    {
        Intro,
        Colour
    }

    /// <summary>
    /// Records the change time; Intro clears the shapes, while Colour restarts the idle timer and
    /// lays out the shapes.
    /// </summary>
    void setStage(buildStage bs)
    {
        myBuildStage = bs;

        timeStageChanged = Time.timeSinceLevelLoad;

        if (myBuildStage == buildStage.Intro)
        {
            resetBuilding();
        }

        if (myBuildStage == buildStage.Colour)
        {
            timeLastInput = Time.timeSinceLevelLoad;
            showShapes();
        }
    }

    /// <summary>
    /// Hides every colour and pattern shape, then resets each one's position, physics and colour.
    /// </summary>
    public void resetBuilding()
    {
        for (int i = 0; i < objectsColour.Length; i++)
        {
            objectsColour[i].SetActive(false);
        }

        for (int i = 0; i < objectsPattern.Length; i++)
        {
            objectsPattern[i].SetActive(false);
        }

        for (int i = 0; i < objectsColourScript.Length; i++)
        {
            objectsColourScript[i].Reset();
        }

        for (int i = 0; i < objectsPatternScript.Length; i++)
        {
            objectsPatternScript[i].Reset();
        }

        guideObject.SetActive(false);
    }



    /// <summary>
    /// Detaches the firework from its storage button before despawning, then clears all three slot
    /// entries.
    /// </summary>
    public void deleteFirework(int n)
    {
        fireworkStorageTransform[n].parent = null;
        fireworkStorageScript[n].despawn();

        fireworkStorageTransform[n] = null;
        fireworkStorageScript[n] = null;
        fireworkStorageWhichNumber[n] = 0;

        refreshAddButtons();

    }

    /// <summary>
    /// Each add button is shown only while its slot holds no firework.
    /// </summary>
    void refreshAddButtons()
    {
        for (int i = 0; i < fireworkStorageTransform.Length; i++)
        {
            bool showButton = true;
            if (fireworkStorageTransform[i])
            {
                showButton = false;
            }

            if (buttonAdd[i])
            {
                buttonAdd[i].SetActive(showButton);
            }
        }
    }




    /// <summary>
    /// Needs at least two colour shapes and, with a firework present, four spawn points.
    /// </summary>
    void showShapes()
    {
        guideObject.SetActive(true);

        int count = 0;


        // Guide sprites start black until a colour or pattern is dropped.
        spriteGuideTail.color = Color.black;
        spriteGuideExplosion.color = Color.black;



        // Colour shapes 0 and 1 take spawn points 0 and 1.
        for (int i = 0; i < 2; i++)
        {
            objectsColour[i].SetActive(true);
            objectsColour[i].transform.position = transformObjectSpawnPos[count].position;
            count++;
        }



        // The firework's patternNumOne and patternNumTwo choose which two pattern shapes appear,
        // placed at spawn points 2 and 3.
        if (fireworkStorageScript[currentStorageSlot])
        {
            int n1 = fireworkStorageScript[currentStorageSlot].patternNumOne;
            int n2 = fireworkStorageScript[currentStorageSlot].patternNumTwo;

            objectsPattern[n1].SetActive(true);
            objectsPattern[n2].SetActive(true);

            objectsPattern[n1].transform.position = transformObjectSpawnPos[count].position;
            count++;

            objectsPattern[n2].transform.position = transformObjectSpawnPos[count].position;
            count++;

        }



    }
}
