/*
 * Color grades each rendered frame through a lookup texture, blended in by amount.
 */
using UnityEngine;

[ExecuteInEditMode, AddComponentMenu("Colorful/Lookup Filter (Color Grading)")]
public class CC_LookupFilter : CC_Base {

	public Texture lookupTexture;

	[Range(0.0f, 1.0f)]
	public float amount = 1.0f;

	protected virtual void OnRenderImage(RenderTexture source, RenderTexture destination) {

		// Without a lookup texture the frame is copied unchanged.
		if (lookupTexture == null) {
			Graphics.Blit(source, destination);
			return;
		}
				
		material.SetTexture("_LookupTex", lookupTexture);
		material.SetFloat("_Amount", amount);
		// Pass 1 is used in linear color space and pass 0 otherwise.
		Graphics.Blit(source, destination, material, IsLinear() ? 1 : 0);
	}
}
