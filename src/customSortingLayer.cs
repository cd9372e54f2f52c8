/*
 * Copies the stored sorting layer name and order onto the object's Renderer on Awake and again
 * whenever set or setOrder changes them.
 */
using UnityEngine;

public class customSortingLayer : MonoBehaviour
{
	public string sortingLayerName;
	public int sortingOrder;
	
	void Awake()
	{
		refresh();
	}
	
	public void set (string tname, int torder)
	{
		sortingLayerName = tname;
		sortingOrder = torder;
		refresh ();
	}
	
	public void setOrder (int torder)
	{
		sortingOrder = torder;
		refresh ();
	}
	
	/// <summary>
	/// Needs a Renderer on the same object, since both values are written to it.
	/// </summary>
	void refresh ()
	{
		GetComponent<Renderer>().sortingLayerName = sortingLayerName;
		GetComponent<Renderer>().sortingOrder = sortingOrder;
	}
}
