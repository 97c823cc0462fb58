/*
 * Shop sub-state that shows its UI on entry, hides it on leave, and logs its name when entered.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneShop : SceneState
{
    public SceneShop()
    {

    }
    public override void OnEnter() { 
        Debug.Log("SceneShop");
        SetUIActiv(true);
    }
    public override void OnUpdate() { 
    
    }
    public override void OnLeave() {
        SetUIActiv(false);
    }



    void OnLevelLoaded()
    {

    }


}
