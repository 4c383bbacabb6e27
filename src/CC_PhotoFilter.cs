/*
 * Tints each rendered frame with a chosen color, and density sets how strongly the tint applies.
 */
using UnityEngine;

[ExecuteInEditMode, AddComponentMenu("Colorful/Photo Filter")]
public class CC_PhotoFilter : CC_Base {

	public Color color = new Color(1.0f, 0.5f, 0.2f, 1.0f);

	[Range(0.0f, 1.0f)]
	public float density = 0.35f;

	void OnRenderImage(RenderTexture source, RenderTexture destination) {

		// Zero density copies the frame untouched instead of running the shader.
		if (density == 0.0f) {
			Graphics.Blit(source, destination);
			return;
		}
		
		material.SetColor("_RGB", color);
		material.SetFloat("_Density", density);

		Graphics.Blit(source, destination, material);
	}
}
