// Stand-in for Unity's UI (UnityEngine.UI): each widget holds its value; nothing is drawn or tapped.
namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
    public string text = "";
}

public class Toggle : MonoBehaviour
{
    public bool isOn;
}

// As in Unity, the value stays between zero and maxValue.
public class Slider : MonoBehaviour
{
    float current;
    public float maxValue = 1f;

    public float value
    {
        get => current;
        set => current = System.Math.Clamp(value, 0f, maxValue);
    }
}
