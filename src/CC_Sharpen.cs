/*
 * Sharpens the camera image using strength and clamp values sent to the material. A strength of 0
 * copies the frame through without the material.
 */
using UnityEngine;

[AddComponentMenu("Colorful/Sharpen"), ExecuteInEditMode]
public class CC_Sharpen : CC_Base
{
    [Range(0.0f, 5.0f)]
    public float strength = 0.6f;

    [Range(0.0f, 1.0f)]
    public float clamp = 0.05f;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (strength == 0.0f)
        {
            Graphics.Blit(source, destination);
            return;
        }

        // These are one-pixel steps in UV units taken from the screen size, not the source
        // texture: a 1920-pixel-wide screen gives 1/1920.
        material.SetFloat("_PX", 1.0f / Screen.width);
        material.SetFloat("_PY", 1.0f / Screen.height);
        material.SetFloat("_Strength", strength);
        material.SetFloat("_Clamp", clamp);
        Graphics.Blit(source, destination, material);
    }
}
