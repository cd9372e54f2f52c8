/*
 * Holds the colour, pattern number and type that buildController reads when this shape is dropped
 * on a firework. Its colour comes from colourManager according to type and is applied to the
 * "graphic" child sprite.
 */
using UnityEngine;

public class draggableShape : MonoBehaviour {

    public Color myColour;
    /// <summary>
    /// Passed to the firework's setPattern when a Pattern shape is dropped.
    /// </summary>
    public int whichNumber;



    Transform transformSprite;
	tk2dSprite rendererSprite;

    public enum shapeType
    {
        Colour,
        Pattern,
        Cap
    }
    
    public shapeType myShapeType;

    

    void Start () {


		Transform graphicTransform = transform.Find("graphic");
		if(graphicTransform)
		{
			rendererSprite = graphicTransform.gameObject.GetComponent<tk2dSprite>();
		}


        resetColour();


    }

    /// <summary>
    /// Colour and Pattern shapes get a new colour from colourManager, while Cap shapes keep their
    /// inspector colour; the sprite is tinted when present.
    /// </summary>
    public void resetColour()
    {
        if (myShapeType == shapeType.Colour)
        {
            myColour = colourManager.Instance.getBaseColour();
        }

        if (myShapeType == shapeType.Pattern)
        {
            myColour = colourManager.Instance.getPatternColour();
        }

        if (rendererSprite)
        {
            rendererSprite.color = myColour;
        }
    }
        
	

}
