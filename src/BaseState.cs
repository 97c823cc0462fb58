using UnityEngine;

/// <summary>
/// A state that is also a small state machine: it holds the sub-state entered last and switches
/// between sub-states that live as components on a GameObject.
/// </summary>
public abstract class BaseState : MonoBehaviour
{
    protected BaseState m_current;

    /// <summary>
    /// The sub-state entered last, or null before the first ChangeState.
    /// </summary>
    public BaseState current
    {
        get { return m_current; }
    }

    public abstract void OnEnter();
    public abstract void OnUpdate();
    public abstract void OnLeave();

    /// <summary>
    /// Leaves the current sub-state, then enters the new one, which becomes current.
    /// </summary>
    public void ChangeState(BaseState state)
    {
        if (m_current != null)
        {
            m_current.OnLeave();
        }

        m_current = state;

        if (m_current != null)
        {
            m_current.OnEnter();
        }
    }

    /// <summary>
    /// Adds a sub-state of type T to go and returns it. It is not entered.
    /// </summary>
    public T AddObject<T>(GameObject go) where T : BaseState
    {
        return go.AddComponent<T>();
    }
}
