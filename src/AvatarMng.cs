/*
 * Caches avatar textures by URL in one lazily created shared instance: callers check
 * GetAvatarTexture and store newly loaded textures with AddTexute.
 */
using System.Collections;
using UnityEngine;

public class AvatarMng
{
    //
    // Singleton Instance
    //

    private static AvatarMng instance = null;
    private Hashtable htbTexture = new Hashtable();

    // Private constructor
    private AvatarMng()
    {
        htbTexture = new Hashtable();
    }

    ///
    /// Retrieves Singleton Instance
    ///
    public static AvatarMng GetInstance()
    {
        if (instance == null)
        {
            instance = new AvatarMng();
        }
        return instance;
    }

    /// <summary>
    /// 获取头像信息
    /// </summary>
    /// <param name="avtUrl">头像URL</param>
    /// <returns>纹理对象</returns>
    public Texture2D GetAvatarTexture(string avtUrl)
    {
        object objTexture = htbTexture[avtUrl];
        // The Hashtable indexer returns null for an absent key, so a missing URL yields null.
        if (objTexture != null)
        {
            Texture2D texture = (Texture2D)objTexture;
            return texture;
        }
        return null;
    }

    //
    // 添加头像纹理
    //
    public void AddTexute(string avtUrl, Texture2D texture)
    {
        object objTexture = htbTexture[avtUrl];
        // Only the first texture stored for a URL is kept; later textures for that URL are
        // ignored.
        if (objTexture == null)
        {
            htbTexture.Add(avtUrl, texture);
        }
    }
}
