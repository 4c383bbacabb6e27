using UnityEngine;

/// <summary>
/// Water adds nothing to GridObject.
/// </summary>
public class Water : GridObject
{
	// Use this for initialization
	void Start ()
	{
	}
}
