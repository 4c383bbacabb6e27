/*
 * Inverts the colors of each rendered frame, blended in by amount.
 */
using UnityEngine;

[ExecuteInEditMode, AddComponentMenu("Colorful/Negative")]
public class CC_Negative : CC_Base {

	[Range(0.0f, 1.0f)]
	public float amount = 1f;

	void OnRenderImage(RenderTexture source, RenderTexture destination) {

		// At zero the frame is copied straight through and the material is skipped.
		if (amount == 0) {
			Graphics.Blit(source, destination);
			return;
		}
		
		material.SetFloat("_Amount", amount);

		Graphics.Blit(source, destination, material);
	}
}
