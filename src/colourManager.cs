/*
 * Keeps one shared instance that hands out colours from two palettes in rotation. Awake fills 20
 * random pastel base colours and 20 bright pattern colours from ColorHelper, which replaces
 * whatever the inspector arrays held. It then starts each rotation at a random slot.
 */
using UnityEngine;

public class colourManager : MonoBehaviour
{

    public static colourManager Instance { get; private set; }


    public Color[] baseColours;
    public Color[] patternColours;

    private int numBaseColours;
    private int numPatternColours;
    private int lastBaseColour;
    private int lastPatternColour;




    private void Awake(){
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject); //Avoid doubles. Uses this gameObject since script could be attached to more than one object
            return;
        }
        Instance = this;

        numBaseColours = 20;
        baseColours = new Color[numBaseColours];
        for (int i = 0; i < numBaseColours; i++)
        {
            baseColours[i] = ColorHelper.RandomPastelColor();

        }

        numPatternColours = 20;
        patternColours = new Color[numPatternColours];
        for (int i = 0; i < numPatternColours; i++)
        {
            patternColours[i] = ColorHelper.RandomBrightColor();

        }
        // The integer Random.Range excludes its upper bound, so the starting slot is 0 to 19.
        lastBaseColour = Random.Range(0, numBaseColours);
        lastPatternColour = Random.Range(0, numPatternColours);


    }

    public Color getBaseColour()
    {
        Color retCol = baseColours[lastBaseColour];
        lastBaseColour++;
        // Wraps the index after the last slot. A call that reads slot 19 leaves the index at 20,
        // which resets to 0, so the colours repeat every 20 calls.
        if(lastBaseColour > numBaseColours - 1)
        {
            lastBaseColour = 0;
        }
        return retCol;

    }

    public Color getPatternColour()
    {

        Color retCol = patternColours[lastPatternColour];
        lastPatternColour++;
        if (lastPatternColour > numPatternColours - 1)
        {
            lastPatternColour = 0;
        }
        return retCol;
    }




}
