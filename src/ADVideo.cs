/*
 * Base for an ad video source with virtual Init, Available and Process hooks. Init resets the id
 * to 1 and clears the name and availability. AvailableInEditor answers a video check by sending
 * OnCheckVideo with the novideo code to the AdManager object.
 */
using UnityEngine;

public class ADVideo
{
    public int id;

    protected bool m_available = false;

    protected string m_app_id = string.Empty;
    protected string m_appid_secret = string.Empty;

    protected string m_name = string.Empty;
    public string ad_name
    {
        get { return m_name; }
    }

    public virtual void Init()
    {
        id = 1;
        m_name = string.Empty;
        m_available = false;
    }

    public virtual void Available()
    {

    }

    protected void AvailableInEditor()
    {
        AdManager.share.gameObject.SendMessage("OnCheckVideo", ADCode.novideo);
    }

    public virtual void Process()
    {

    }
}
