/*
 * Inverts the camera image's colors, blended by amount. At amount 0 the frame is copied straight
 * through and the material is skipped.
 */
using UnityEngine;

[AddComponentMenu("Colorful/Negative"), ExecuteInEditMode]
public class CC_Negative : CC_Base
{
    [Range(0.0f, 1.0f)]
    public float amount = 1.0f;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (amount == 0.0f)
        {
            Graphics.Blit(source, destination);
            return;
        }

        material.SetFloat("_Amount", amount);
        Graphics.Blit(source, destination, material);
    }
}
