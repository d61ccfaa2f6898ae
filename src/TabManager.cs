using UnityEngine;

/// <summary>
/// Keeps one of its child tabs (ButtonToggle2, by mId) highlighted and reports the chosen tab.
/// </summary>
public class TabManager : MonoBehaviour
{
    public delegate void TabClickDelegate(int tabId);

    public TabClickDelegate tabClickCallback;

    void Awake()
    {
        foreach (ButtonToggle2 tab in GetComponentsInChildren<ButtonToggle2>(true))
        {
            tab.mTabManager = this;
        }
    }

    public void SetActiveTab(int tabId)
    {
        foreach (ButtonToggle2 tab in GetComponentsInChildren<ButtonToggle2>(true))
        {
            tab.SetHighLight(tab.mId == tabId);
        }
        if (tabClickCallback != null)
        {
            tabClickCallback(tabId);
        }
    }

    public void ButtonTabClick(int tabId)
    {
        SetActiveTab(tabId);
    }
}
