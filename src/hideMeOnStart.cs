using UnityEngine;

public class hideMeOnStart : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		// This runs in Awake, so the object is already inactive before any Start on it can run.
		gameObject.SetActive (false);
	}
}
