/*
 * Sends exposure, channel balance and blend amount to the material and blits every frame, with no
 * bypass case.
 */
using UnityEngine;

[AddComponentMenu("Colorful/Technicolor"), ExecuteInEditMode]
public class CC_Technicolor : CC_Base
{
    [Range(0.0f, 8.0f)]
    public float exposure = 4.0f;

    public Vector3 balance = new Vector3(.25f, .25f, .25f);

    [Range(0.0f, 1.0f)]
    public float amount = 0.5f;

    protected virtual void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The shader receives exposure mirrored within its 0–8 range: exposure 4 sends 4, and
        // exposure 6 sends 2.
        material.SetFloat("_Exposure", 8.0f - exposure);
        // Balance is inverted per channel the same way, so the default of 0.25 sends 0.75.
        material.SetVector("_Balance", Vector3.one - balance);
        material.SetFloat("_Amount", amount);
        Graphics.Blit(source, destination, material);
    }
}
