using UnityEngine;

/// <summary>
/// Base of the colour effects: the material made once from the effect's shader, and the colour
/// space the project renders in.
/// </summary>
public class CC_Base : MonoBehaviour
{
    public Shader shader;

    Material _material;

    protected Material material
    {
        get
        {
            if (_material == null)
                _material = new Material(shader);

            return _material;
        }
    }

    protected bool IsLinear()
    {
        return QualitySettings.activeColorSpace == ColorSpace.Linear;
    }
}
