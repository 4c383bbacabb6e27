/*
 * Posterizes each rendered frame to the chosen level count, with no early copy path.
 */
using UnityEngine;

[ExecuteInEditMode, AddComponentMenu("Colorful/Posterize")]
public class CC_Posterize : CC_Base {

	[Range(2, 255)]
	public int levels = 4;

	void OnRenderImage(RenderTexture source, RenderTexture destination) {

		// The integer level count is sent to the shader as a float.
		material.SetFloat("_Levels", levels);

		Graphics.Blit(source, destination, material);

	}
}
