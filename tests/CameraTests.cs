/*
 * Loads the scene, runs it for a set number of frames with Program.Run, then reads back what the
 * camera's scripts wrote into their materials and textures. The four tests cover the tree state
 * camera's copy of its render, the depth texture flags, the values each image effect sets every
 * frame, and effects that have nothing to do and so must pass the frame through unchanged.
 */
using UnityEngine;
using Xunit;

public class CameraTests
{
    /// <summary>
    /// The image effect scripts sit on the main camera, so each test reaches them through
    /// Camera.main.
    /// </summary>
    static T Effect<T>() { return Camera.main.GetComponent<T>(); }

    [Fact]
    public void TreeStateCameraCopiesEachRenderIntoItsMaterial()
    {
        Play.Load();
        // The first frame runs the scene's start, so the state camera exists with its target
        // texture before a picture is drawn into that texture.
        Program.Run("1");
        GameObject stateCamera = GameObject.Find("TreeStateCamera");
        Texture2D drawn = new Texture2D(256, 256);
        drawn.SetPixel(3, 4, Color.red);
        Graphics.Blit(drawn, stateCamera.GetComponent<Camera>().targetTexture);
        // The copy happens while a frame runs, so the red pixel drawn before this frame has to
        // show up in the material's texture afterwards.
        Program.Run("1");
        Texture2D copy = (Texture2D)stateCamera.GetComponent<RenderTreeStateTexture>().material.GetTexture("_RenderTexture");
        Assert.Equal(256, copy.width);
        Assert.Equal(256, copy.height);
        Assert.Equal(Color.red, copy.GetPixel(3, 4));
        Program.Run("1");
        // A third frame must refill the same Texture2D instead of handing the material a new one.
        Assert.Same(copy, stateCamera.GetComponent<RenderTreeStateTexture>().material.GetTexture("_RenderTexture"));
    }

    [Fact]
    public void DepthBufferAddsDepthAndKeepsWhatWasSet()
    {
        Play.Load();
        Camera.main.depthTextureMode = DepthTextureMode.DepthNormals;
        Program.Run("1");
        // Depth is added to the flag the test set, so both flags are on, not Depth alone.
        Assert.Equal(DepthTextureMode.Depth | DepthTextureMode.DepthNormals, Camera.main.depthTextureMode);
    }

    [Fact]
    public void ImageEffectsSetTheirMaterialsEachFrame()
    {
        Play.Load();
        // The colour space picks the lookup filter's pass: 1 under Linear here and 0 under Gamma
        // further down.
        QualitySettings.activeColorSpace = ColorSpace.Linear;
        Texture2D lookup = new Texture2D(256, 16);
        Effect<CC_LookupFilter>().lookupTexture = lookup;
        Program.Run("60");
        Material negative = Effect<CC_Negative>().material, sharpen = Effect<CC_Sharpen>().material;
        Assert.Equal(1, negative.GetFloat("_Amount"));
        Assert.Equal(-1, negative.blitPass);
        // 1/1920 and 1/1080 are one pixel of a 1920 by 1080 screen, the step the sharpen effect
        // samples by.
        Assert.Equal(1f / 1920, sharpen.GetFloat("_PX"));
        Assert.Equal(1f / 1080, sharpen.GetFloat("_PY"));
        Assert.Equal(0.6f, sharpen.GetFloat("_Strength"));
        Assert.Equal(0.05f, sharpen.GetFloat("_Clamp"));
        Material lookupFilter = Effect<CC_LookupFilter>().material, photoFilter = Effect<CC_PhotoFilter>().material;
        Assert.Same(lookup, lookupFilter.GetTexture("_LookupTex"));
        Assert.Equal(1, lookupFilter.GetFloat("_Amount"));
        Assert.Equal(1, lookupFilter.blitPass);
        Assert.Equal(new Color(1, 0.5f, 0.2f), photoFilter.GetColor("_RGB"));
        Assert.Equal(0.35f, photoFilter.GetFloat("_Density"));
        Material whiteBalance = Effect<CC_WhiteBalance>().material, technicolor = Effect<CC_Technicolor>().material;
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), whiteBalance.GetColor("_White"));
        Assert.Equal(1, whiteBalance.blitPass);
        Assert.Equal(4, technicolor.GetFloat("_Exposure"));
        Assert.Equal(0.75f, technicolor.GetVector("_Balance").y);
        Assert.Equal(0.5f, technicolor.GetFloat("_Amount"));
        Material wiggle = Effect<CC_Wiggle>().material;
        // With autoTimer on, _Timer reaches 1 after 60 frames, and with autoTimer off it stays at
        // 1 through the next 30.
        Assert.Equal(1, wiggle.GetFloat("_Timer"), 4);
        Assert.Equal(12, wiggle.GetFloat("_Scale"));
        Assert.Equal(4, Effect<CC_Posterize>().material.GetFloat("_Levels"));
        QualitySettings.activeColorSpace = ColorSpace.Gamma;
        Effect<CC_Wiggle>().autoTimer = false;
        Program.Run("30");
        Assert.Equal(0, lookupFilter.blitPass);
        Assert.Equal(1, wiggle.GetFloat("_Timer"), 4);
    }

    [Fact]
    public void ImageEffectsWithNothingToDoCopyTheFrame()
    {
        Play.Load();
        Effect<CC_Negative>().amount = 0;
        Effect<CC_Sharpen>().strength = 0;
        Effect<CC_PhotoFilter>().density = 0;
        RenderTexture target = new RenderTexture(8, 8, 0);
        Texture2D drawn = new Texture2D(8, 8);
        drawn.SetPixel(1, 1, Color.red);
        Graphics.Blit(drawn, target);
        Camera.main.targetTexture = target;
        Program.Run("1");
        // The lookup filter is never given a lookupTexture in this test, so it has nothing to do
        // even though its amount is untouched; a null blitPass means no pass was drawn with that
        // material.
        Assert.All(new CC_Base[] { Effect<CC_Negative>(), Effect<CC_Sharpen>(), Effect<CC_PhotoFilter>(), Effect<CC_LookupFilter>() },
            e => Assert.Null(e.material.blitPass));
        // ReadPixels reads from RenderTexture.active, so the camera's target has to be made active
        // first.
        RenderTexture.active = target;
        Texture2D shown = new Texture2D(8, 8);
        shown.ReadPixels(new Rect(0, 0, 8, 8), 0, 0);
        Assert.Equal(Color.red, shown.GetPixel(1, 1));
    }
}
