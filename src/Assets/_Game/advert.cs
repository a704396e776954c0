/*
 * Keeps one ad object across scene loads and turns ad results into rewards. The callback handed to
 * AdNetwork.ShowRewarded picks by type: a revive, coins given through the game manager or the shop
 * with the offering object hidden, or an ad car unlock. An unknown type does nothing.
 */
using UnityEngine;

public class advert : MonoBehaviour
{
    public static advert instance;
    public shop shopScript;
    public gameManager gameManagerScript;
    public bool boughtNoAds;
    public int rewardCoins = 100;
    int gameOvers;

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void showRewardedAd(string type, GameObject container)
    {
        AdNetwork.ShowRewarded(() =>
        {
            switch(type)
            {
                case "revive":
                    gameManagerScript.revive();
                    break;
                case "coin":
                    gameManagerScript.giftCoins(rewardCoins);
                    container.SetActive(false);
                    break;
                case "shop":
                    shopScript.giftCoins(rewardCoins);
                    container.SetActive(false);
                    break;
                case "car":
                    shopScript.unlockAdCar();
                    break;
            }
        });
    }

    // an interstitial every third game over
    public void checkIfWeCanShowAd()
    {
        gameOvers++;
        // gameOvers starts at 0, so the third, sixth and ninth calls show an interstitial.
        if(gameOvers % 3 == 0)
        {
            AdNetwork.ShowInterstitial();
        }
    }
}
