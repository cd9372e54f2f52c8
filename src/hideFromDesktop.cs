using UnityEngine;

/// <summary>
/// Start is empty, so attaching this component changes nothing.
/// </summary>
public class hideFromDesktop : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
}
