/*
 * Minimal screen state that logs its entry, shows its UI on enter, hides it on leave and does no
 * per-frame work.
 */
using UnityEngine;

public class SceneGallery : SceneState
{

    public override void OnEnter()
    {
        Debug.Log("SceneGallery");

        SetUIActiv(true);
    }

    public override void OnUpdate()
    {

    }

    public override void OnLeave()
    {
        SetUIActiv(false);
    }

    //----------------------------------------------------------------
    void OnLevelLoaded()
    {
        
    }
}
