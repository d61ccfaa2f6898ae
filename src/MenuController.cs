/*
 * Drives a list of menu items. MakeSlide staggers their slide-in animations 0.1 s apart.
 * HideMenuItem removes one item from the list, deactivates it and moves every later item up by 92
 * units to close the gap.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public MenuSlideDirection mSlideDirection;
    public List<GameObject> mLstMenuItem = new List<GameObject>();

    // Use this for initialization
    void Start()
    {

    }

    public void MakeSlide()
    {
        float offsetTime = 0.1f;
        float duration = 0.3f;
        int index = 0;
        foreach(GameObject item in mLstMenuItem)
        {
            MenuAnimationScript animScript = item.GetComponent<MenuAnimationScript>();
            if (animScript != null)
            {
                // Only items that have a MenuAnimationScript advance index, so the animated items
                // get delays of 0, 0.1, 0.2 s even when other items sit between them.
                float time = index * offsetTime;
                animScript.MakeSlideIn(mSlideDirection, time, duration);
                index++;
            }
        }
    }

    public void HideMenuItem(int index)
    {
        if (index > mLstMenuItem.Count - 1)
        {
            return;
        }
        GameObject deleteItem = mLstMenuItem[index];
        mLstMenuItem.RemoveAt(index);
        deleteItem.SetActive(false);
        // The shift starts at the removed index, which now holds the item that followed it.
        for (int i = index; i < mLstMenuItem.Count; i++)
        {
            GameObject item = mLstMenuItem[i];
            Vector2 pos = item.transform.localPosition;
            item.transform.localPosition = pos + new Vector2(0f, 92f);
        }


    }

    // Update is called once per frame
    void Update()
    {
    }
}
