/*
 * Randomizes a sprite once in Start: a z rotation from 0 to 360, alpha from 0.3 to 0.7, a local
 * position with x from -10 to 10 and y from -1 to 6, and a uniform x and y scale from 0.4 to 1.
 */
using UnityEngine;

public class starObject : MonoBehaviour
{
	private tk2dSprite mySprite;
	private Transform myTransform;
	private float scale;
	private Color myCol = Color.white;
	private Vector3 rotation = Vector3.zero;
	private Vector3 startPos = Vector3.zero;
	private Vector3 newPos = Vector3.zero;
	private Vector3 myScale = Vector3.zero;
	
	private float yMax = 6f;
	private float yMin = -1f;
	private float xMin = -10f;
	private float xMax = 10f;

	
	// Use this for initialization
	void Start ()
	{
		myTransform = GetComponent<Transform>();
		mySprite = GetComponent<tk2dSprite>();
		
		rotation.z = Random.Range (0f, 360f);
		myTransform.eulerAngles = rotation;
		
		myCol.a = Random.Range (0.3f, 0.7f);
		mySprite.color = myCol;
		
		startPos = myTransform.position;
		newPos.x = Random.Range (xMin, xMax);
		newPos.y = Random.Range (yMin, yMax);
		// Written as localPosition, so the ranges are relative to the parent, and z becomes 0.
		myTransform.localPosition = newPos;
		
		scale = Random.Range (0.4f, 1f);
		myScale.x = scale;
		myScale.y = scale;
		myScale.z = 1;
		myTransform.localScale = myScale;
	}
}
