/*
 * Sharpens each rendered frame, passing strength and a clamp limit to the shader.
 */
using UnityEngine;

[ExecuteInEditMode, AddComponentMenu("Colorful/Sharpen")]
public class CC_Sharpen : CC_Base {

	[Range(0.0f, 5.0f)]
	public float strength = 0.6f;

	[Range(0.0f, 1.0f)]
	public float clamp = 0.05f;

	void OnRenderImage(RenderTexture source, RenderTexture destination) {

		// Zero strength skips the shader.
		if (strength == 0f) {
			Graphics.Blit(source, destination);
			return;
		}

		// These are the size of one pixel in screen UV units, so the shader can sample its
		// neighbours; on a 1920-wide screen _PX is about 0.00052.
		material.SetFloat("_PX", 1f / UnityEngine.Screen.width);
		material.SetFloat("_PY", 1f / UnityEngine.Screen.height);

		material.SetFloat("_Strength", strength);
		material.SetFloat("_Clamp", clamp);

		Graphics.Blit(source, destination, material);

	}
}
