// Stand-in for Standard Assets' Bloom image effect (UnityStandardAssets.ImageEffects): it stands on the
// camera to be enabled or not; no bloom is drawn.
namespace UnityStandardAssets.ImageEffects;

public class Bloom : UnityEngine.MonoBehaviour { }
