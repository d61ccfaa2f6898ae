using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Guide pages (textures under Resources), shown one at a time; the next button goes on and
/// closes the panel after the last page.
/// </summary>
public class PanelGuide : MonoBehaviour
{
    public UITexture mTexGuide;

    private List<string> mLstGuide = new List<string>();
    private int mIndex;

    public void AddGuide(string path)
    {
        mLstGuide.Add(path);
        if (mLstGuide.Count == 1)
        {
            ShowGuide(0);
        }
    }

    private void ShowGuide(int index)
    {
        mIndex = index;
        mTexGuide.mainTexture = Resources.Load(mLstGuide[index], typeof(Texture)) as Texture;
    }

    public void ButtonNextClick()
    {
        if (mIndex + 1 < mLstGuide.Count)
            ShowGuide(mIndex + 1);
        else
            ButtonCloseClick();
    }

    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }
}
