/*
 * Applies a technicolor-style grade to each rendered frame, blended in by amount.
 */
using UnityEngine;

[ExecuteInEditMode, AddComponentMenu("Colorful/Technicolor")]
public class CC_Technicolor : CC_Base
{
	[Range(0.0f, 8.0f)] public float exposure = 4;
	public Vector3 balance = new Vector3(0.25f, 0.25f, 0.25f);

	[Range(0.0f, 1.0f)]
	public float amount = 0.5f;

	protected virtual void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// Exposure and balance are inverted before upload: exposure 4 sends 4, exposure 6 sends 2,
		// and a balance of 0.25 becomes 0.75 per channel.
		material.SetFloat("_Exposure", 8 - exposure);
		material.SetVector("_Balance", Vector3.one - balance);
		material.SetFloat("_Amount", amount);

		Graphics.Blit(source, destination, material);
	}
}
