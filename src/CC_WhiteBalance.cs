/*
 * Adjusts each frame's white balance toward a chosen reference white, and mode picks the shader
 * pass.
 */
using UnityEngine;

[ExecuteInEditMode, AddComponentMenu("Colorful/White Balance")]
public class CC_WhiteBalance : CC_Base {

	public Color white = new Color(0.5f, 0.5f, 0.5f);

	public int mode = 1;

	new void Reset() {
		// In linear color space the default white is about 0.73 rather than 0.5.
		white = CC_Base.IsLinear() ? new Color(0.72974f, 0.72974f, 0.72974f) : new Color(0.5f, 0.5f, 0.5f);
	}

	protected virtual void OnRenderImage(RenderTexture source, RenderTexture destination) {
		material.SetColor("_White", white);
		// mode is used directly as the shader pass index.
		Graphics.Blit(source, destination, material, mode);
	}
}
