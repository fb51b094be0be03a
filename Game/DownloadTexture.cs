/*
 * Downloads an image from url when the component starts and shows it on the UITexture on the same
 * object. If pixelPerfect is set, it also resizes the widget to the image size, and it destroys
 * the texture when the component is destroyed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Download the specified texture.
/// </summary>

[RequireComponent(typeof(UITexture))]
public class DownloadTexture : MonoBehaviour
{
    public string url = "";
    public bool pixelPerfect = true;

    Texture2D mTex;

    IEnumerator Start()
    {
        WWW www = new WWW(url);
        yield return www;
        mTex = www.texture;

        if (mTex != null)
        {
            UITexture tex = GetComponent<UITexture>();
            tex.mainTexture = mTex;
            if (pixelPerfect) tex.MakePixelPerfect();
            tex = null;
        }

        // The request is released only after its texture has been taken.
        www.Dispose();
    }

    void OnDestroy()
    {
        if (mTex != null) Destroy(mTex);
    }
}
