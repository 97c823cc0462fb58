using UnityEngine;

[AddComponentMenu("Game/State/StateMainMenu")]
public class StateMainMenu : SceneState
{
    //to store async game level
    protected AsyncSceneLoader m_sceneLoader;

    public override void OnEnter()//überschreiben
    {
        // Each entry makes a new loader and starts loading the mainmenu scene.
        m_sceneLoader = new AsyncSceneLoader();
        m_sceneLoader.LoadScene("mainmenu", OnLevelLoaded);
    }

    /// <summary>
    /// Relies on OnEnter having run, since the loader is created only there.
    /// </summary>
    public override void OnUpdate()//update postioin status....
    {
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
