/*
 * Cycles img through imgs every 0.1 s, wrapping to the first sprite; imgs must be non-empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class spriteAnimation : MonoBehaviour
{
    public Image img;
    public Sprite[] imgs;
    int i;

    void Start()
    {
        InvokeRepeating("animate", 0.1f, 0.1f);
    }

    void animate()
    {
        img.sprite = imgs[i];
        ++i;
        if(i == imgs.Length) { i = 0; }
    }
}
