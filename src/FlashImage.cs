using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes an image's alpha pulse until done is set. ResetColor gives back the colour the image had
/// when the flash was attached.
/// </summary>
[AddComponentMenu("Game/UI/FlashImage")]
public class FlashImage : MonoBehaviour
{
    public bool done = false;
    private const float PERIOD = 1f;     // seconds for one fade out and back in
    private const float MIN_ALPHA = 0.2f; // the faintest point, as a share of the original alpha

    private Image m_image;
    private Color m_color;
    private float m_timer = 0f;

    /// <summary>
    /// Adds a FlashImage to the image's object, once: later calls return the one already there.
    /// </summary>
    public static FlashImage Attach(Image image)
    {
        FlashImage fi = image.GetComponent<FlashImage>();
        if (fi == null)
        {
            fi = image.gameObject.AddComponent<FlashImage>();
            fi.m_image = image;
            fi.m_color = image.color;
        }
        return fi;
    }

    void Update()
    {
        if (done)
        {
            return;
        }

        m_timer += Time.deltaTime;
        // 1 at the start of each period, MIN_ALPHA halfway through.
        float wave = 0.5f + 0.5f * (float)System.Math.Cos(m_timer * 2.0 * System.Math.PI / PERIOD);
        float alpha = m_color.a * (MIN_ALPHA + (1f - MIN_ALPHA) * wave);
        m_image.color = new Color(m_color.r, m_color.g, m_color.b, alpha);
    }

    public void ResetColor()
    {
        m_image.color = m_color;
    }
}
