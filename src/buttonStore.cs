/*
 * Holds one storage slot's firework by parenting its transform to this button and switching it to
 * its storage-button configuration.
 */
using UnityEngine;

public class buttonStore : MonoBehaviour
{
	Transform myTransform;

    Transform myFireworkTransform;
    fireworkObject myFirework;
   
	private Transform plusTransform;

	void Awake () 
	{
        myTransform = GetComponent<Transform>();
        // Child named "plus"; hidePlus and showPlus do nothing when it is missing.
        plusTransform = transform.Find("plus");
	}

    public void reset()
    {
    }

	public void hidePlus()
	{
		if(plusTransform)
		{
			plusTransform.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// A null transform leaves the button holding no firework; otherwise it is reparented under
	/// this button.
	/// </summary>
	public void attachFirework(Transform fireworkin)
	{
        
        myFireworkTransform = fireworkin;
        myFirework = myFireworkTransform ? myFireworkTransform.GetComponent<fireworkObject>() : null;


        if (myFireworkTransform)
        {
            myFireworkTransform.parent = myTransform;
        }

        if (myFirework)
        {
            myFirework.configForStorageButton();
		}
		

	}
	
	void showPlus()
	{
		if(plusTransform)
		{
			plusTransform.gameObject.SetActive(true);
		}
	}
}
