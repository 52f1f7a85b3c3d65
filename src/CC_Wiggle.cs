/*
 * Drives a time-based effect. Update advances timer by speed times frame time while autoTimer is
 * on, and every rendered frame sends timer and scale to the material. With autoTimer off, timer
 * holds whatever value was last set.
 */
using UnityEngine;

[AddComponentMenu("Colorful/Wiggle"), ExecuteInEditMode]
public class CC_Wiggle : CC_Base
{
    public float timer = 0.0f;
    public float speed = 1.0f;
    public float scale = 12.0f;
    public bool autoTimer = true;

    void Update()
    {
        if (autoTimer)
            timer += speed * Time.deltaTime;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_Timer", timer);
        material.SetFloat("_Scale", scale);
        Graphics.Blit(source, destination, material);
    }
}
