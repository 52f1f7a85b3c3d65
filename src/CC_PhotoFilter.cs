/*
 * Tints the camera image with a color at a given density by passing both to the material. A
 * density of 0 bypasses the material and copies the frame.
 */
using UnityEngine;

[AddComponentMenu("Colorful/Photo Filter"), ExecuteInEditMode]
public class CC_PhotoFilter : CC_Base
{
    public Color color = new Color(1f, .5f, .2f, 1f);

    [Range(0.0f, 1.0f)]
    public float density = 0.35f;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (density == 0.0f)
        {
            Graphics.Blit(source, destination);
            return;
        }

        material.SetColor("_RGB", color);
        material.SetFloat("_Density", density);
        Graphics.Blit(source, destination, material);
    }
}
