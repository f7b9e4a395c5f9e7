/*
 * Base behaviour for UI panels: shows and hides a panel's GameObject and drives an optional
 * Animator, logging each show to analytics. There are two animator styles: ShowPanel and HidePanel
 * fire Open and Close triggers, while ShowAnimaton and HideAnimation set an Open bool.
 */
using UnityEngine;

public class UI_PanelCommon : MonoBehaviour
{
    public Animator anim;
    public void ShowPanel()
    {
        GoogleAnalyticsV4.instance.LogEvent(LogCategoly.Panel.ToString(), "Show panel", gameObject.name, 1);
        gameObject.SetActive(true);
        if(anim != null){
            anim.SetTrigger("Open");
        }
    }

    /// <summary>
    /// Only fires the Close trigger; this method leaves the GameObject active.
    /// </summary>
    public void HidePanel()
    {
        if (anim != null)
        {
            anim.SetTrigger("Close");
        }
    }

    public void ShowAnimaton()
    {
        GoogleAnalyticsV4.instance.LogEvent(LogCategoly.Panel.ToString(), "Show panel", gameObject.name, 1);
        if (anim != null)
        {
            anim.SetBool("Open", true);
        }
    }

    public void HideAnimation()
    {
        if (anim != null)
        {
            anim.SetBool("Open", false);
        }
    }
    public void DisablePanel()
    {
        gameObject.SetActive(false);
    }
    public void ActiveGameObject()
    {
        gameObject.SetActive(true);
    }
    public void DeactiveGameObject()
    {
        gameObject.SetActive(false);
    }
    public bool CheckPanelActive()
    {
        return gameObject.activeSelf;
    }
}
