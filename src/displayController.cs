/*
 * Drives five launch buttons, one for each storage slot in buildController. Setup spawns a pooled
 * particle effect for each filled slot, coloured from the stored firework, and hides the buttons
 * of empty slots. Pressing a button fires that slot's effect and closes the stored firework's
 * eyes, and Update reopens them about a second later. Clear resets the slots so that Setup can run
 * again.
 */
using UnityEngine;

public class displayController : MonoBehaviour
{
    public GameObject [] launchButtonsObj;
    public GameObject[] spawnposObject;
    public Transform[] particlePrefabTransform;

    private Transform[] spawnposTransform;


    public int[] particlesTypeToUse;
    public Transform[] particlesTransform;
    public fireworksParticle [] fireworksParticleScript;


    private int nParticleTotal;
    private int nButtons;

    bool[] buttonDown;
    float[] lastTimeButtonDown;

    // Start is called before the first frame update
    void Start()
    {
        nParticleTotal = particlesTransform.Length;
        nButtons = 5; // because there are 5 launch buttons
        // Every per-slot array is rebuilt with five entries, so spawnposObject and
        // launchButtonsObj need at least five elements. particlesTransform ends up sized by the
        // button count.
        particlesTransform = new Transform[nParticleTotal];
        particlesTypeToUse = new int [nButtons];
        spawnposTransform = new Transform [nButtons];
        particlesTransform = new Transform[nButtons];
        buttonDown = new bool[nButtons];
        lastTimeButtonDown = new float[nButtons];
        fireworksParticleScript = new fireworksParticle [nButtons];

        for(int i = 0;i<nButtons;i++){
            spawnposTransform[i] = spawnposObject[i].GetComponent<Transform>();
        }

    }

    private void Update()
    {
        float timeNow = Time.timeSinceLevelLoad;
        for (int i = 0; i < nButtons; i++)
        {
            if (buttonDown[i])
            {
                // A slot stays marked as pressed for just over one second of level time after its
                // last press. A second press restarts the wait.
                if ((timeNow - lastTimeButtonDown[i]) > 1f)
                {

                    buttonDown[i] = false;
                    if (buildController.Instance.fireworkStorageScript[i])
                    {
                        buildController.Instance.fireworkStorageScript[i].openEyes();
                    }


                }
            }

        }
    }

    public void Setup()
    {
        for (int i = 0; i < nButtons; i++)
        {
            if (buildController.Instance.fireworkStorageScript[i] != null)
            {
                launchButtonsObj[i].SetActive(true);

                // The stored number picks the prefab by its index in particlePrefabTransform, so
                // it must stay below that array's length.
                particlesTypeToUse[i] = buildController.Instance.fireworkStorageWhichNumber[i];
                Color colBody = buildController.Instance.fireworkStorageScript[i].colBody;
                Color colPattern = buildController.Instance.fireworkStorageScript[i].colPattern;
                Color colCap = buildController.Instance.fireworkStorageScript[i].colCap;
                bool haveSetColBody = buildController.Instance.fireworkStorageScript[i].haveSetColBody;
                bool haveSetColPattern = buildController.Instance.fireworkStorageScript[i].haveSetColPattern;


                Transform prefTransform = particlePrefabTransform[particlesTypeToUse[i]];
             
                // The effect comes from the PoolBoss pool at the origin and is moved to the slot's
                // spawn point just below.
                particlesTransform[i] = DarkTonic.CoreGameKit.PoolBoss.SpawnInPool(prefTransform, Vector3.zero, Quaternion.identity);

                if (particlesTransform[i])
                {   
                    fireworksParticleScript[i] = particlesTransform[i].GetComponent<fireworksParticle>();
                    if(fireworksParticleScript[i])
                    {
                        fireworksParticleScript[i].SetupPosition(spawnposTransform[i]);
                        fireworksParticleScript[i].setColourBody(colBody);

                        // When the pattern was never given a non-white colour, the body colour is
                        // used for the pattern as well, so the effect shows a single colour.
                        if (haveSetColPattern)
                        {
                            fireworksParticleScript[i].setColourPattern(colPattern);
                        }
                        else
                        {
                            fireworksParticleScript[i].setColourPattern(colBody);
                        }
                        fireworksParticleScript[i].setColourCap(colCap);
                    }

                }

            }  
            else{
                launchButtonsObj[i].SetActive(false);
            }
        }
    }

    public void Clear()
    {
        for(int i = 0;i<nButtons;i++){
            
                if (fireworksParticleScript[i])
                {
                    fireworksParticleScript[i].Clear();
                }
            
            // Resetting the slot lets a later Setup reuse it. If launchButtonDown runs on a
            // cleared slot, it finds no particle script and fires nothing.
            particlesTypeToUse[i] = 0;
            particlesTransform[i] = null;
            fireworksParticleScript[i] = null;
        }
    }

    public void launchButtonDown(int n)
    {
        // The caller numbers buttons from 1, so button 1 maps to slot 0 and button 5 maps to slot
        // 4.
        n -= 1;
        if (fireworksParticleScript[n])
        {
            fireworksParticleScript[n].Fire();
        }
        if (buildController.Instance.fireworkStorageScript[n])
        {
            buildController.Instance.fireworkStorageScript[n].closeEyes();
        }

        buttonDown[n] = true;
        lastTimeButtonDown[n] = Time.timeSinceLevelLoad;
    }

}
