/*
 * Runs the coin fever. Each coin outside fever adds to a meter, and the coin that reaches
 * coinsForFever (the tenth by default) starts fever; during fever, coins give the game manager's
 * bonus instead. Fever drains the meter over feverTime seconds with a tween whose end calls
 * toggleFever(false), which empties the meter and resets the game manager's multiplier.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class fever : MonoBehaviour
{
    public bool isFever;
    public Image feverMeter;
    public int coinsForFever = 10;
    public float feverTime = 5f;
    int coins;
    Tween feverTween;
    gameManager gameManagerScript;

    void Start()
    {
        gameManagerScript = GetComponent<gameManager>();
    }

    // a coin picked by the car fills the meter, or gives the bonus in fever
    public void coinCollected()
    {
        if(isFever)
        {
            gameManagerScript.giveFeverBonus();
            return;
        }
        coins++;
        feverMeter.fillAmount = (float) coins / coinsForFever;
        if(coins >= coinsForFever)
        {
            toggleFever(true);
        }
    }

    public void toggleFever(bool status)
    {
        isFever = status;
        coins = 0;
        // Killing the running tween first keeps an old drain from ending a later fever early.
        if(feverTween != null)
            feverTween.Kill();
        if(status)
        {
            feverTween = feverMeter.DOFillAmount(0f, feverTime).OnComplete(() => toggleFever(false));
        }
        else
        {
            feverMeter.fillAmount = 0f;
            gameManagerScript.resetFeverMultiplier();
        }
    }

    public void resetFever()
    {
        toggleFever(false);
    }
}
