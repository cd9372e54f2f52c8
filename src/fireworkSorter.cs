/*
 * Moves a group of sprite objects between the UI and firework layers by changing each object's
 * layer and its renderer's sorting layer and order. Start records each sprite's own sorting order,
 * and setLayer adds a base of 100 for GUI or 0 for firework, so the relative order survives: a
 * sprite starting at 3 becomes 103 or 3. Start must run before either move method.
 */
using UnityEngine;

public class fireworkSorter : MonoBehaviour
{
    public GameObject[] spritesObj;
    tk2dSprite[] sprites;

    int[] spriteSortOrderStart;

    Renderer[] renderers;

    int nSprites;

    int guiLayerId;
    int fireworkLayerId;

    void Start()
    {
        nSprites = spritesObj.Length;
        sprites = new tk2dSprite[nSprites];
        renderers = new Renderer[nSprites];

        spriteSortOrderStart = new int[nSprites];

        for (int i = 0; i< nSprites; i++)
        {
            sprites[i] = spritesObj[i].GetComponent<tk2dSprite>();
            renderers[i] = spritesObj[i].GetComponent<Renderer>();

            // An object without a tk2dSprite keeps a recorded order of 0.
            if(sprites[i])
            {
             spriteSortOrderStart[i] = sprites[i].SortingOrder;
            }
        }

        guiLayerId = LayerMask.NameToLayer("UI");
        fireworkLayerId = LayerMask.NameToLayer("firework");
    }

    public void moveToGuiLayer()
    {
        setLayer(guiLayerId, 100,"GUI");
    }

    public void moveToFireworkLayer()
    {
        setLayer(fireworkLayerId, 0, "Firework");
    }

    void setLayer(int layer,int sortorderstart,string sortLayer)
    {
        for (int i = 0; i < nSprites; i++)
        {
            spritesObj[i].layer = layer;
            int newsortOrder = sortorderstart + spriteSortOrderStart[i];
            renderers[i].sortingLayerName = sortLayer;
            renderers[i].sortingOrder = newsortOrder;        
        }
    }

}
