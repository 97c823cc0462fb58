/*
 * Matches an object's rotation to a camera's: Attach adds the component and copies the camera
 * rotation at once, and Update copies it each frame.
 */
using UnityEngine;

[AddComponentMenu("Game/Misc/LookAtCamera")]
public class LookAtCamera : MonoBehaviour
{
    protected Transform m_mytransform;
    protected Transform m_camera_transform;

    public static LookAtCamera Attach(GameObject go, Transform cameratransform)
    {
        LookAtCamera dl = go.AddComponent<LookAtCamera>();
        // Set before Init, which reads it.
        dl.m_camera_transform = cameratransform;
        dl.Init();

        return dl;
    }
    protected void Init()
    {
        m_mytransform = transform;
        m_mytransform.eulerAngles = m_camera_transform.eulerAngles;
    }

    void Update()
    {
        if (m_camera_transform == null)
            return;

        m_mytransform.eulerAngles = m_camera_transform.eulerAngles;
    }
}
