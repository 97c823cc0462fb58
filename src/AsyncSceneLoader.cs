using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene in the background. The owner calls OnUpdate each frame; the delegate runs once,
/// on the first OnUpdate after the load is done.
/// </summary>
public class AsyncSceneLoader
{
    public delegate void VoidDelegate();

    private AsyncOperation m_async;
    private VoidDelegate m_onloaded;

    public void LoadScene(string scenename, VoidDelegate onloaded)
    {
        m_onloaded = onloaded;
        m_async = SceneManager.LoadSceneAsync(scenename);
    }

    public void OnUpdate()
    {
        if (m_async == null || !m_async.isDone)
        {
            return;
        }

        m_async = null;
        VoidDelegate onloaded = m_onloaded;
        m_onloaded = null;
        if (onloaded != null)
        {
            onloaded();
        }
    }
}
