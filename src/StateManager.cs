using UnityEngine;

/// <summary>
/// Runs the game's top states: the splash first, then the main scene. Its GameObject survives
/// scene loads, so everything on it does too.
/// </summary>
[AddComponentMenu("Game/State/StateManager")]
public class StateManager : BaseState
{
    private static StateManager m_instance;

    protected StateSplash m_statesplash;
    protected SceneMain m_scenemain;

    public static StateManager Get
    {
        get { return m_instance; }
    }

    void Awake()
    {
        m_instance = this;
        DontDestroyOnLoad(gameObject);

        m_statesplash = AddObject<StateSplash>(gameObject);
        m_scenemain = AddObject<SceneMain>(gameObject);
    }

    void Start()
    {
        // Entered in Start, once every component of the boot object has woken up.
        ChangeState(m_statesplash);
    }

    void Update()
    {
        OnUpdate();
    }

    public override void OnEnter() { }

    public override void OnUpdate()
    {
        if (current != null)
        {
            current.OnUpdate();
        }
    }

    public override void OnLeave() { }

    public void ToStateSceneMain()
    {
        ChangeState(m_scenemain);
    }
}
