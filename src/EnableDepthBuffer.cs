/*
 * Adds depth texture rendering to the attached camera once at start, if enabled.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableDepthBuffer : MonoBehaviour {

	public bool enable = true;
	
	void Start ()
	{
		Set();
	}
	
	void Set()
	{
		if(enable)
		{
			// The OR keeps any depth texture modes the camera already has.
			GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;
		}	
	}
}
