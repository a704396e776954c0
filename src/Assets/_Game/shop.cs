/*
 * Runs the car shop screen: it loads coins, owned cars and per-car ad counters from ES2 saves in
 * Start, then updateStore picks which single action button to show for the car page currently
 * centred by scrollScript. Every unlock path (coin purchase, rewarded-ad counter, opening a social
 * page) ends in unlockCar, which appends the id to boughtCars, saves it, refreshes the buttons and
 * equips. Coin changes are saved at once while a coroutine counts the label toward the new total.
 * The social coroutines share the leftApp flag, which OnApplicationPause raises when an opened URL
 * sends the app to the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using DG.Tweening;

public class shop : MonoBehaviour
{
    public int coin;
    public Transform coinUIFx;
    public Transform coinUIFxSpawnLoc;
    public TextMeshProUGUI coinLabel;
    public List<int> boughtCars = new List<int>();
    public GameObject fbBtn;
    public GameObject instaBtn;
    public GameObject buyBtn;
    public GameObject equipBtn;

    public AudioClip[] btnSfx;
    public ScrollSnapRect scrollScript;
    public AudioClip rewardSfx;
    public AudioClip unlockSfx;
    public AudioSource[] _speakers;
    public Color[] bgColor;

    public List<int> adUnlockableChars = new List<int>();
    public GameObject adUnlockBtn;
    public GameObject adCarEquipBtn;
    public GameObject earnBtn;

    public Camera _cam;

    public string fb_IOS;
    public string fb_Android;
    public string fb_default;
    public string insta_IOS;
    public string insta_Android;
    public string insta_default;
    bool leftApp;

    void Start()
    {
        // Shop sounds play through the AudioSources on the persistent bgmusic object, so
        // _speakers[0] must exist before any button sound.
        this._speakers = bgmusic.instance.gameObject.GetComponents<AudioSource>();

        if (ES2.Exists("coin"))
        {
            this.coin = ES2.Load<int>("coin");
            // Without a saved value the label keeps whatever text it has in the scene.
            this.coinLabel.text = this.coin.ToString() + string.Empty;
        }

        // Registers this instance with advert so rewarded-ad results can be routed back here.
        advert.instance.shopScript = GetComponent<shop>();

        if (ES2.Exists("purchase?tag=cars"))
        {
            boughtCars = ES2.LoadList<int>("purchase?tag=cars");
        }
        else
        {
            // First run stores the inspector list so the key exists for later loads.
            ES2.Save(boughtCars, "purchase?tag=cars");
        }

        // Counters are seeded to zero only when no save exists under this key, so later runs keep
        // their watched-ad counts.
        if(!ES2.Exists("adUnlockedChars"))
        {
            for (int i = 0; i < adUnlockableChars.Count; i++)
            {
                ES2.Save(0, "adUnlockedChars?tag=" + adUnlockableChars[i]);
            }
        }
    }

    void OnApplicationPause(bool status)
    {
        // Set on any pause, whatever status is; the social coroutines read it to tell whether
        // OpenURL left the app.
        leftApp = true;
    }

    /// <summary>
    /// Hides every action button, then shows one chosen by priority: owned non-ad car, page 2, page
    /// 3, ad-unlockable car, otherwise buy.
    /// </summary>
    public void updateStore()
    {
        earnBtn.SetActive(true);

        buyBtn.SetActive(false);
        equipBtn.SetActive(false);
        fbBtn.SetActive(false);
        instaBtn.SetActive(false);
        adUnlockBtn.SetActive(false);
        adCarEquipBtn.SetActive(false);

        // Ad cars are excluded here even once owned, so they fall through to the ad branch, which
        // shows adCarEquipBtn instead.
        if (boughtCars.Contains(scrollScript._currentPage) && !adUnlockableChars.Contains(scrollScript._currentPage))
        {
            equipBtn.SetActive(true);
            _cam.backgroundColor = bgColor[0];
        }
        else if (scrollScript._currentPage == 2) 
        {
            fbBtn.SetActive(true);
            _cam.backgroundColor = bgColor[0];
        }
        else if (scrollScript._currentPage == 3)
        {
            _cam.backgroundColor = bgColor[0];
            instaBtn.SetActive(true);
        }
        else if (adUnlockableChars.Contains(scrollScript._currentPage))
        {
            var unlockCount = ES2.Load<int>("adUnlockedChars?tag=" + scrollScript._currentPage);
            if (scrollScript._currentPage == 22)
            {
                // Page 22 needs 10 ads, every other ad car 4; for example 3 watched on page 22
                // shows "7 left".
                adUnlockBtn.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = (10 - unlockCount) + " left";
                if (unlockCount >= 10)
                {
                    adCarEquipBtn.SetActive(true);
                }
                else
                {
                    adUnlockBtn.SetActive(true);
                }
            }
            else
            {
                adUnlockBtn.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = (4 - unlockCount) + " left";
                if (unlockCount >= 4)
                {
                    adCarEquipBtn.SetActive(true);
                }
                else
                {
                    adUnlockBtn.SetActive(true);
                }
            }

            // The earn button and the second background colour are used only on ad-unlockable
            // pages.
            earnBtn.SetActive(false);
            _cam.backgroundColor = bgColor[1];
        }
        else
        {
            buyBtn.SetActive(true);
            _cam.backgroundColor = bgColor[0];
        }
    }

    public void buyCar()
    {
        // A car costs 200 coins; btnSfx[0] plays on success and btnSfx[1] when the player is
        // short.
        if (this.coin >= 200)
        {
            unlockCar(scrollScript._currentPage, true);
            btnSound(0);
        }
        else
        {
            btnSound(1);
        }
    }

    private void unlockCar(int id, bool doesCost)
    {
        if (doesCost)
        {
            // Coin-free unlocks (ads, social pages) pass doesCost false and skip the deduction.
            StartCoroutine(subCoin(200));
        }

        boughtCars.Add(id);

        // Car models are expected as children of this object's first grandchild, indexed by car
        // id, so the id also picks the model to punch-scale.
        transform.GetChild(0).GetChild(0).GetChild(id).DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f, 8, 1f);
        scrollScript.lastCar.GetComponent<MeshRenderer>().material.DOColor(Color.white, "_MainColor", 0f);


        _speakers[0].PlayOneShot(unlockSfx);
        ES2.Save(boughtCars, "purchase?tag=cars");
        // Refreshing after the save swaps the buy or ad button for the equip button on the current
        // page.
        updateStore();
        iOSHapticController.instance.TriggerImpactMedium();

        equip();
    }

    /// <summary>
    /// Stores the page index, not a passed id, so it equips whatever page is showing.
    /// </summary>
    public void equip()
    {
        ES2.Save(scrollScript._currentPage, "equippedCar");
    }


    IEnumerator subCoin(int amount)
    {
        // The total is changed and saved at once; tempCoin only drives the label animation, so a
        // quit mid-count loses nothing. Example: 350 minus 200 saves 150 while the label steps
        // 349, 348 … 150.
        int tempCoin = this.coin;
        this.coin -= amount;
        ES2.Save(this.coin, "coin");

        Transform _coinFx = PoolBoss.SpawnInPool(coinUIFx, coinUIFxSpawnLoc.position, Quaternion.identity);
        _coinFx.SetParent(coinUIFxSpawnLoc); _coinFx.localScale = new Vector3(1f, 1f, 1f);
        _coinFx.GetChild(0).GetComponent<TextMeshProUGUI>().text = "- " + amount;

        while (tempCoin > this.coin)
        {
            // The tiny wait resumes no earlier than the next frame, so the label moves one coin
            // per frame at most.
            yield return new WaitForSeconds(0.0001f);
            this.coinLabel.text = --tempCoin + string.Empty;
        }
    } 

    IEnumerator addCoin(int amount)
    {
        // Mirror of subCoin, counting the label up and also playing the reward sound.
        int tempCoin = this.coin;
        this.coin += amount;
        ES2.Save(this.coin, "coin");
        _speakers[0].PlayOneShot(rewardSfx);
        Transform _coinFx = PoolBoss.SpawnInPool(coinUIFx, coinUIFxSpawnLoc.position, Quaternion.identity);
        _coinFx.SetParent(coinUIFxSpawnLoc); _coinFx.localScale = new Vector3(1f, 1f, 1f);
        _coinFx.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+ " + amount;

        while (tempCoin < this.coin)
        {
            yield return new WaitForSeconds(0.0001f);
            this.coinLabel.text = ++tempCoin + string.Empty;
        }
    }

    public void openGame()
    {
        SceneManager.LoadScene(0);
    }

    public void btnSound(int index)
    {
        switch (index)
        {
            case 0:
                _speakers[0].PlayOneShot(btnSfx[0]);
                break;
            case 1:
                _speakers[0].PlayOneShot(btnSfx[1]);
                break;
            case 2:
                _speakers[0].PlayOneShot(btnSfx[2]);
                break;
        }
    }

    public void showRewardedAdForCoins(GameObject coinContainer)
    {
        advert.instance.showRewardedAd("shop", coinContainer);
    }

    public void giftCoins(int amount)
    {
        iOSHapticController.instance.TriggerImpactLight();
        StartCoroutine(addCoin(amount));
    }

    public void showRewardedAdForCar()
    {
        advert.instance.showRewardedAd("car", null);
    }

    public void unlockAdCar()
    {
        // Each rewarded ad for a car adds one to its saved counter before the threshold check.
        var unlockCount = ES2.Load<int>("adUnlockedChars?tag=" + scrollScript._currentPage);
        unlockCount++;

        ES2.Save(unlockCount, "adUnlockedChars?tag=" + scrollScript._currentPage);


        if (scrollScript._currentPage == 22)
        {
            adUnlockBtn.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = (10 - unlockCount) + " left";
            if (unlockCount >= 10)
            {
                adCarEquipBtn.SetActive(true);
                adUnlockBtn.SetActive(false);
                // Reaching the threshold unlocks for free; updateStore then keeps showing
                // adCarEquipBtn because ad cars never take the plain equip branch.
                unlockCar(scrollScript._currentPage, false);
            }
        }
        else
        {
            adUnlockBtn.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = (4 - unlockCount) + " left";
            if (unlockCount >= 4)
            {
                adCarEquipBtn.SetActive(true);
                adUnlockBtn.SetActive(false);
                unlockCar(scrollScript._currentPage, false);
            }
        }
    }

    public void unlockFbCar()
    {
        unlockCar(2, false);
    }

    public void unlockInstaCar()
    {
        unlockCar(3, false);
    }

    IEnumerator openInstaPage()
    {
        // Waits 0.1 s to see whether the URL paused the app; if not, opens insta_default as a
        // fallback, and the car unlocks on either path.
        Application.OpenURL(insta_Android);
        yield return new WaitForSeconds(0.1f);
        if (leftApp)
        {
            leftApp = false;
            unlockInstaCar();
        }
        else
        {
            Application.OpenURL(insta_default);
            yield return new WaitForSeconds(0.1f);
            unlockInstaCar();
        }
    }


    public void insta()
    {
        // The flag is cleared before opening so a pause from earlier cannot count as leaving for
        // this page.
        leftApp = false;
        // String-based StopCoroutine only matches coroutines started by name, hence the string
        // form in both calls; a repeat tap restarts rather than stacking.
        StopCoroutine("openInstaPage");
        StartCoroutine("openInstaPage");
    }

    IEnumerator openFbPage()
    {
        // Same flow as openInstaPage, unlocking car 2 through the Facebook URLs.
        Application.OpenURL(fb_Android);
        yield return new WaitForSeconds(0.1f);
        if (leftApp)
        {
            leftApp = false;
            unlockFbCar();
        }
        else
        {
            Application.OpenURL(fb_default);
            yield return new WaitForSeconds(0.1f);
            unlockFbCar();
        }
    }

    public void facebook()
    {
        leftApp = false;
        StopCoroutine("openFbPage");
        StartCoroutine("openFbPage");
    }
}
