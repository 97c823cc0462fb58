/*
 * Drives the dorm screen with the same one-time build as the company screen, but finds its widgets
 * inline. It keeps a hint line showing how many dorms are processing and how many are unlocked.
 * That hint is recomputed at init and after each task. When a dorm finishes a task, only the other
 * rows whose unlock requirement it now matches are refreshed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneDorm : SceneState
{
    bool is_init = false;
    GameObject prefab;
    Text txt_title;
    Text txt_hint;
    GridLayoutGroup grid;
    List<ControlDorm> itemlist;


    public override void OnEnter()
    {
        Debug.Log("SceneDorm");
        Init();


        SetUIActiv(true);

        m_uiani.Rebind();
    }

    public override void OnUpdate()
    {
        foreach (ControlDorm dorm in itemlist)
        {
            dorm.OnUpdate();
        }
    }

    public override void OnLeave()
    {
        SetUIActiv(false);
    }

    //----------------------------------------------------------------
    void OnLevelLoaded()
    {
        
    }

    public void Init()
    {
        if (is_init == true) return;

        is_init = true;

        m_uiani = m_uiroot.GetComponentInChildren<Animator>();

        // The else-if chain matches each child to at most one name, and a later child with the
        // same name overwrites an earlier one.
        Transform[] coms = m_uiroot.GetComponentsInChildren<Transform>(true);
        foreach (Transform com in coms)
        {
            if (com.name.CompareTo("item") == 0)
            {
                prefab = com.gameObject;
                prefab.SetActive(false);
            }
            else if (com.name.CompareTo("txt_title") == 0)
            {
                txt_title = com.GetComponent<Text>();
                // The title is disabled once, at init only.
                txt_title.enabled = false;
            }
            else if (com.name.CompareTo("grid") == 0)
            {
                grid = com.GetComponent<GridLayoutGroup>();
            }
            else if (com.name.CompareTo("txt_hint") == 0)
            {
                txt_hint = com.GetComponent<Text>();
            }
        }

        // Runs after the lookup loop so txt_hint is assigned; null is fine because the argument is
        // unused.
        OnTaskStart(null);
        CreateItems();
    }

    protected void CreateItems()
    {
        int num = RuntimeData.gameinfo.dorm.Count;
        itemlist = new List<ControlDorm>();
        for (int i = 0; i < num; i++)
        {
            GameDB.Dorm dorm = RuntimeData.gameinfo.dorm[i];
            GameObject obj = (GameObject)Instantiate(prefab);
            obj.transform.SetParent(grid.transform);
            obj.transform.localScale = prefab.transform.localScale;
            obj.SetActive(true);
            // Task start and finish both feed back into this scene to keep the hint and related
            // rows current.
            ControlDorm cc = ControlDorm.Attach(obj, OnTaskStart, OnTaskFinish);
            cc.Set(dorm);

            itemlist.Add(cc);
        }

        AutoScrollRect.SetFitHeight(grid.gameObject, num);
        AutoScrollRect.ResetVerticalPosition(grid);
    }

    /// <summary>
    /// Counts user dorm records whose status is PROCESSING.
    /// </summary>
    void OnTaskStart(ControlDorm cd)
    {
        int processing = 0;
        foreach (UserDormData udd in RuntimeData.userData.dormDataList)
        {
            if (udd.status == DataStatus.PROCESSING)
            {
                processing++;
            }
        }

        int unlocked = 0;
        foreach(UserDormData udd in RuntimeData.userData.dormDataList)
        {
			// A record with no matching config is logged and skipped, so it doesn't count as
			// unlocked.
			GameDB.Dorm dorm = RuntimeData.gameinfo.dorm.Find(x => x.id == udd.id);
			if (dorm == null) {
				Debug.LogError(string.Format("no DarmAct {0}", udd.id));
				continue;
			}
            // The unlock value gives a pair: the prerequisite dorm's id, then the level it needs.
            int[] datas = GenericHelper.GetKeyValue(dorm.unlock);

			UserDormData uu = RuntimeData.userData.dormDataList.Find(x => x.id == datas[0]);
            // For example, a pair of 3 and 2 counts as unlocked when user dorm 3 has no record or
            // is at level 2 or higher.
            if (uu == null || uu.level >= datas[1])
            {
                unlocked++;
            }
        }

        txt_hint.text = string.Format(Str.txt_000012, processing, unlocked);
    }

    void OnTaskFinish(ControlDorm cd)
    {
        // The finished dorm is skipped; another row refreshes only when its requirement equals the
        // finished dorm's id and current level exactly, so finishing dorm 3 at level 2 refreshes a
        // row needing (3, 2) but not one needing (3, 1).
        foreach (ControlDorm dorm in itemlist)
        {
            if (dorm == cd)
            {
                continue;
            }
            int type = 0;
            int lv = 0;
            UserDormData udd = null;
            dorm.GetUnlockInfo(out type, out lv, out udd);
            if (type == cd.dormdata.id && lv == cd.dormdata.level)
            {
                dorm.UpdateUI();
            }
        }

        // Recomputes the hint, since the processing and unlocked counts may have changed.
        OnTaskStart(null);
    }
}
