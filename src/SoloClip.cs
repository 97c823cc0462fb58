/// <summary>
/// Pairs an audio clip with a float duration, both set by callers.
/// </summary>
public class SoloClip
{
    public float duration;
    public UnityEngine.AudioClip clip;
}
