/*
 * Sends the level count to the material and blits every frame through it, with no bypass case. The
 * int is passed as a float.
 */
using UnityEngine;

[AddComponentMenu("Colorful/Posterize"), ExecuteInEditMode]
public class CC_Posterize : CC_Base
{
    [Range(2, 255)]
    public int levels = 4;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_Levels", levels);
        Graphics.Blit(source, destination, material);
    }
}
