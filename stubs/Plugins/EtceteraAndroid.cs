// Device stand-in for Prime31's Etcetera plug-in (EtceteraAndroid), with only what the game calls. There is no
// device: scaling an image does nothing but log; a texture is read from the image file.
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
    public static void scaleImageAtPath(string filePath, float scale)
    {
        UnityEngine.Debug.Log("EtceteraAndroid stand-in: image not scaled: " + filePath);
    }

    public static Texture2D textureFromFileAtPath2(string filePath)
    {
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(File.ReadAllBytes(filePath));
        return tex;
    }
}
