/*
 * Moves its object along x each frame at a random speed picked in Start, wrapping from beyond 20
 * to -18 and from beyond -20 to 18.
 */
using UnityEngine;

public class cloudObject : MonoBehaviour
{
	public float speed;
	
	private Transform myTransform;
	private Vector3 newPos;
	
	private bool moveRight;

	// Use this for initialization
	void Start ()
	{
		myTransform = GetComponent<Transform>();
		// Overwrites any Inspector value; at 0.05 the object moves 0.05 units per second.
		speed = Random.Range (0.02f, 0.07f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		newPos = myTransform.position;
		
		newPos.x += speed * Time.deltaTime;
		
		if (newPos.x > 20)
		{
			newPos.x = -18;
		}
		if (newPos.x < -20)
		{
			newPos.x = 18;
		}
		
		myTransform.position = newPos;
	}
}
