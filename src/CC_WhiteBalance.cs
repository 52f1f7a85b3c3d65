/*
 * Sends a reference white color to the material and blits through the shader pass chosen by mode.
 */
using UnityEngine;

[AddComponentMenu("Colorful/White Balance"), ExecuteInEditMode]
public class CC_WhiteBalance : CC_Base
{
    public Color white = new Color(.5f, .5f, .5f);
    public int mode = 1;

    void Reset()
    {
        // Reset picks the default white by color space: 0.72974 per channel when IsLinear() is
        // true, 0.5 otherwise.
        white = IsLinear() ? new Color(.72974f, .72974f, .72974f) : new Color(.5f, .5f, .5f);
    }

    protected virtual void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetColor("_White", white);
        // mode is used directly as the shader pass index.
        Graphics.Blit(source, destination, material, mode);
    }
}
