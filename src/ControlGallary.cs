/*
 * Adds the component to a GameObject and stores the given integer index on it.
 */
using UnityEngine;

[AddComponentMenu("Game/Control/ControlGallary")]
public class ControlGallary : MonoBehaviour
{

    public int index;

    public static ControlGallary Attach(GameObject go, int index)
    {
		ControlGallary control = go.AddComponent<ControlGallary>();
        control.index = index;
        return control;
    }
}
