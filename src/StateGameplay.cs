using UnityEngine;

[AddComponentMenu("Game/State/StateGameplay")]
public class StateGameplay : SceneState
{
    //to store async game level
    protected AsyncSceneLoader m_sceneLoader;

    public override void OnEnter()//überschreiben
    {
        
    }

    /// <summary>
    /// The loader may be unset in this state, so it is checked before updating.
    /// </summary>
    public override void OnUpdate()//update postioin status....
    {
        if (m_sceneLoader != null)
            m_sceneLoader.OnUpdate();
    }
    public override void OnLeave()
    {
        
    }

    //on level loaded
    void OnLevelLoaded()
    {
    }
}
