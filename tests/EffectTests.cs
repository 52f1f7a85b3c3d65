using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The colour effects on a camera that the engine stand-in renders each frame.</summary>
public class EffectTests
{
    /// <summary>
    /// A field initialiser runs before the constructor body, so the camera is already in the scene
    /// when the constructor clears out the other objects.
    /// </summary>
    readonly GameObject camera = new GameObject("Main Camera");

    public EffectTests()
    {
        foreach (GameObject obj in Object.FindObjectsOfType<GameObject>())
            if (obj != camera)
                Object.Destroy(obj);
        camera.AddComponent<Camera>();
        // The linear test switches the colour space, so it is set back to Gamma for each test.
        QualitySettings.activeColorSpace = ColorSpace.Gamma;
    }

    /// <summary>Renders a frame and returns what each effect drew, in the camera's order.</summary>
    static List<RenderTexture> Frames()
    {
        PlayerLoop.Step(0.02f);
        var frames = new List<RenderTexture>();
        // Each effect's destination points to the frame it was drawn from, and the first frame has
        // no source, so the walk stops there. Inserting at 0 puts the frames back in camera order.
        // The Camera component has no OnRenderImage, so it adds no frame.
        for (RenderTexture frame = Camera.main.targetTexture; frame.source != null; frame = (RenderTexture)frame.source)
            frames.Insert(0, frame);
        return frames;
    }

    [Fact]
    public void Each_effect_hands_its_shader_its_values_and_pass()
    {
        var lookup = new Texture();
        camera.AddComponent<CC_LookupFilter>().lookupTexture = lookup;
        camera.AddComponent<CC_Negative>().amount = 0.5f;
        camera.AddComponent<CC_PhotoFilter>();
        camera.AddComponent<CC_Posterize>();
        camera.AddComponent<CC_Sharpen>();
        camera.AddComponent<CC_Technicolor>();
        camera.AddComponent<CC_WhiteBalance>().mode = 0;
        camera.AddComponent<CC_Wiggle>().autoTimer = false;
        camera.AddComponent<CC_RGBSplit>().angle = 90f;

        List<RenderTexture> f = Frames();

        // Nine effects were added, so there are nine frames.
        Assert.Equal(9, f.Count);
        Assert.Equal(lookup, f[0].material.GetTexture("_LookupTex"));
        Assert.Equal((1f, 0), (f[0].material.GetFloat("_Amount"), f[0].pass));
        Assert.Equal((0.5f, -1), (f[1].material.GetFloat("_Amount"), f[1].pass));
        Assert.Equal((new Color(1f, .5f, .2f), 0.35f), (f[2].material.GetColor("_RGB"), f[2].material.GetFloat("_Density")));
        Assert.Equal(4f, f[3].material.GetFloat("_Levels"));
        Assert.Equal(new[] { 1f / 1080, 1f / 1920, 0.6f, 0.05f }, new[] { "_PX", "_PY", "_Strength", "_Clamp" }.Select(f[4].material.GetFloat));
        Assert.Equal((4f, new Vector3(.75f, .75f, .75f), 0.5f), (f[5].material.GetFloat("_Exposure"), f[5].material.GetVector("_Balance"), f[5].material.GetFloat("_Amount")));
        Assert.Equal((new Color(.5f, .5f, .5f), 0), (f[6].material.GetColor("_White"), f[6].pass));
        Assert.Equal((0f, 12f), (f[7].material.GetFloat("_Timer"), f[7].material.GetFloat("_Scale")));
        Assert.Equal((1f, 90f), (f[8].material.GetFloat("_Amount"), f[8].material.GetFloat("_Angle")));
    }

    [Fact]
    public void Effects_with_nothing_to_do_copy_the_frame_unchanged()
    {
        camera.AddComponent<CC_LookupFilter>();
        camera.AddComponent<CC_Negative>().amount = 0f;
        camera.AddComponent<CC_PhotoFilter>().density = 0f;
        camera.AddComponent<CC_Sharpen>().strength = 0f;
        camera.AddComponent<CC_RGBSplit>().amount = 0f;

        List<RenderTexture> frames = Frames();

        Assert.Equal(5, frames.Count);
        // Each effect here has a zero amount or no lookup texture, so each blits without a
        // material.
        Assert.All(frames, frame => Assert.Null(frame.material));
    }

    [Fact]
    public void Linear_colour_space_takes_the_linear_pass_and_grey()
    {
        camera.AddComponent<CC_LookupFilter>().lookupTexture = new Texture();
        Assert.Equal(new Color(.5f, .5f, .5f), camera.AddComponent<CC_WhiteBalance>().white);
        QualitySettings.activeColorSpace = ColorSpace.Linear;

        // The default white depends on the colour space at the moment the component is added: the
        // first component still holds 0.5 after the switch.
        Assert.Equal(new Color(.72974f, .72974f, .72974f), camera.AddComponent<CC_WhiteBalance>().white);
        // In linear space the lookup filter is expected to draw with pass 1 rather than 0.
        Assert.Equal(1, Frames()[0].pass);
    }

    [Fact]
    public void Wiggle_timer_runs_with_speed_and_time_unless_autoTimer_is_off()
    {
        CC_Wiggle running = camera.AddComponent<CC_Wiggle>();
        running.speed = 2f;
        CC_Wiggle held = camera.AddComponent<CC_Wiggle>();
        held.autoTimer = false;

        // Ten frames of 0.1 s make 1 s of game time at timeScale 1, so at speed 2 the running
        // timer is expected to reach 2, while the held one stays at 0.
        for (int frame = 0; frame < 10; frame++)
            PlayerLoop.Step(0.1f);

        Assert.Equal(2f, running.timer, 3);
        Assert.Equal(0f, held.timer);
    }
}
