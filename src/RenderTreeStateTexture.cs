/*
 * Renders the attached camera into a square render texture and copies its pixels into a Texture2D,
 * which is handed to the material as _RenderTexture. Start must run first, since it caches the
 * camera and creates the camera's target texture. The copy is made after each render of this
 * camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RenderTreeStateTexture : MonoBehaviour
{

    RenderTexture renderTexture;

    Texture2D cameraImage;

    Camera cam;

    public Material material;

    public int size = 256;

    Shader shader;

    public float updateRate = 15f;

    void Start()
    {
        cam = GetComponent<Camera>();

        // The 16 is the depth buffer bit count.
        renderTexture = new RenderTexture(size, size, 16);
        // Create Render Texture
        cam.targetTexture = renderTexture;

        shader = material.shader;
    }


    IEnumerator passRT()
    {
        yield return new WaitForEndOfFrame();
        cam.Render();
        renderTexture = RenderTexture.active;
        RenderTexture.active = cam.targetTexture;
        cam.Render();
        cameraImage = new Texture2D(size, size, TextureFormat.RGBA32, false);
        cameraImage.ReadPixels(new Rect(0, 0, size, size), 0, 0);
        cameraImage.Apply();
        RenderTexture.active = renderTexture;
        material.SetTexture("_RenderTexture", cameraImage);

        StartCoroutine(passRT());
    }

    private void OnPostRender()
    {
        cam.Render();
        // The renderTexture field is reused to hold the previously active render texture so it can
        // be restored below, which replaces the texture created in Start.
        renderTexture = RenderTexture.active;
        RenderTexture.active = cam.targetTexture;
        cam.Render();
        // The Texture2D is created only once and then reused, sized to match the render texture.
        if (cameraImage == null)
            cameraImage = new Texture2D(size, size, TextureFormat.RGBA32, false);
        // ReadPixels copies from whichever render texture is active, so the swap above must come
        // first; Apply then uploads the copied pixels.
        cameraImage.ReadPixels(new Rect(0, 0, size, size), 0, 0);
        cameraImage.Apply();
        RenderTexture.active = renderTexture;
        material.SetTexture("_RenderTexture", cameraImage);
    }

}
