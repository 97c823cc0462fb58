/*
 * Splash state that creates the gui_splash UI on entry and switches to the main scene state when
 * its three-second timer drops below zero.
 */
using UnityEngine;

//Splash state.
[AddComponentMenu("Game/State/StateSplash")]
public class StateSplash : SceneState
{
    private float m_logoTimer = 3f;

    public override void OnEnter()
    {
        UILoader.CreateUI("gui_splash");
    }

    public override void OnUpdate()
    {
        m_logoTimer -= Time.deltaTime;

        //splash time over
        if (m_logoTimer < 0)
        {
            StateManager.Get.ToStateSceneMain();
        }
    }
    public override void OnLeave() { }
}
