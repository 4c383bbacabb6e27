/*
 * Distorts each rendered frame with a wiggle whose phase comes from timer and whose size comes
 * from scale.
 */
using UnityEngine;

[ExecuteInEditMode, AddComponentMenu("Colorful/Wiggle")]
public class CC_Wiggle : CC_Base {

	public float timer = 0;
	public float speed = 1f;
	public float scale = 12f;
	public bool autoTimer = true;

	void Update() {
		// With autoTimer off, timer changes only when set from outside, so the effect holds still.
		if (autoTimer) {
			timer += speed * Time.deltaTime;
		}
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination) {

		material.SetFloat("_Timer", timer);
		material.SetFloat("_Scale", scale);

		Graphics.Blit(source, destination, material);
	}
}
