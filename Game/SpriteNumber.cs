/*
 * Shows a non-negative integer with one sprite per decimal place, index 0 being the ones digit,
 * hides leading zeros, then asks each align helper to lay the row out again.
 */
using UnityEngine;

public class SpriteNumber : MonoBehaviour {
    public AlignTools[] alignTools;
    public UISprite[] numberSprite;
    public string imgName;

    void _UpdateTime(int number)
    {
        // Stays true until the first nonzero digit from the top, so 42 on three sprites hides
        // index 2 and shows 4 and 2; index 0 always shows, so zero displays as 0.
        bool first = true;
        for (int i = numberSprite.Length - 1; i >= 0; --i)
        {
            int n = number;
            if(i > 0)
                n = Mathf.FloorToInt(n / (int)Mathf.Pow(10, i));
            n %= 10;

            if(i != 0 && n == 0 && first) 
            {
                numberSprite[i].gameObject.SetActive(false);
            }
            else 
            {
                numberSprite[i].gameObject.SetActive(true);
                numberSprite[i].spriteName = string.Format(imgName, n);

                first = false;
            }
        }

        for (int i = 0; i < alignTools.Length; ++i)
        {
            if(alignTools[i] != null)
                alignTools[i].SetAllign();
        }
    }

    public void SetValue(int v)
    {
        _UpdateTime(v);
    }

    public void SetAlpha(float v) {
        v = Mathf.Clamp01(v);
        
        for (int i = 0; i < numberSprite.Length; ++i) {
            if(numberSprite[i].gameObject.activeSelf) {
                numberSprite[i].alpha = v;
            }
        }
    }
}
