using UnityEngine;

[AddComponentMenu("Colorful/RGB Split"), ExecuteInEditMode]
public class CC_RGBSplit : CC_Base
{
    public float amount = 1.0f;

    [Range(0.0f, 360.0f)]
    public float angle = 0.0f;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Without a split the channels line up, so the frame is copied as is.
        if (amount == 0.0f)
        {
            Graphics.Blit(source, destination);
            return;
        }

        material.SetFloat("_Amount", amount);
        material.SetFloat("_Angle", angle);
        Graphics.Blit(source, destination, material);
    }
}
