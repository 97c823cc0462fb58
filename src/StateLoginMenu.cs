using UnityEngine;


[AddComponentMenu("Game/State/StateLoginMenu")]
public class StateLoginMenu : SceneState
{
	public override void OnEnter ()
	{
        Debug.Log("Login Menu");
	}
	
	public override void OnUpdate()
	{
			
	}
	
	/// <summary>
	/// Leaving destroys the UI root, so it must be created again on re-entry.
	/// </summary>
	public override void OnLeave()
	{	
		//Destroy UI
		if(m_uiroot != null)
			UnityEngine.Object.Destroy(m_uiroot);
	}
	
	//on level loaded
	void OnLevelLoaded()
    {

	}
    //on button start game
    void OnButtonStartGame()
    {

    }
}
