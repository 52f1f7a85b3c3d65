/*
 * Blends a color-grading lookup texture into the camera image by amount. With no lookup texture
 * assigned, the frame is copied through unchanged and the material is never touched.
 */
using UnityEngine;

[AddComponentMenu("Colorful/Lookup Filter (Color Grading)"), ExecuteInEditMode]
public class CC_LookupFilter : CC_Base
{
    public Texture lookupTexture;

    [Range(0.0f, 1.0f)]
    public float amount = 1.0f;

    protected virtual void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (lookupTexture == null)
        {
            Graphics.Blit(source, destination);
            return;
        }

        material.SetTexture("_LookupTex", lookupTexture);
        material.SetFloat("_Amount", amount);
        // The shader pass depends on the color space: pass 1 when IsLinear() is true, pass 0
        // otherwise.
        Graphics.Blit(source, destination, material, IsLinear() ? 1 : 0);
    }
}
