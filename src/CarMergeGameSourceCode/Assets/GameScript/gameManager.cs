/*
 * Runs one round of the car game: it loads saved coins, high score and the equipped car, then
 * drives scoring, fever bonuses, coin rewards, death, revive and the mystery-box car reward.
 * startGame switches play on, and gameOver, revive and closeRevive switch the panels between play,
 * revive and game over. Score and coin changes are saved through ES2 and reported to
 * challengeManagerScript, and their labels count up or down in coroutines. The revived flag allows
 * one revive per run, and restartGame reloads the scene to reset all state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class gameManager : MonoBehaviour
{
    public Transform _cam;

    /// <summary>
    /// While false, addScore ignores points, gameOver has cleared it, and the pause handler does
    /// nothing.
    /// </summary>
    public bool gameStarted; // game begins
    public GameObject player; 


    public float scoreMultiplier;
    public int score;
    public TextMeshProUGUI[] scoreLabel;
    public TextMeshProUGUI gameScoreLabel;
    public Transform scoreFx;
    public Transform scoreFxSpawnLoc;

    public int highScore;
    public TextMeshProUGUI highScoreLabel;

    public int coin;
    public Transform coinUIFx;
    public Transform[] coinUIFxSpawnLoc;
    public TextMeshProUGUI[] coinLabel;

    /// <summary>
    /// Grows by one on each giveFeverBonus call and goes back to zero in resetFeverMultiplier.
    /// </summary>
    public int feverMultiplier;
    public TextMeshProUGUI feverLabel;
    public fever feverScript;

    public AudioSource _speaker;
    public Transform activePlayerSkin;

    public challengeManager challengeManagerScript;

    /// <summary>
    /// Set on the first death so that a second death in the same run skips the revive offer.
    /// </summary>
    public bool revived;
    public AudioClip reviveSfx;

    public GameObject gamePanel;
    public GameObject revivePanel;
    public Image reviveBar;
    public GameObject shopIndicator;
    public GameObject gameoverPanel;
    public GameObject gameoverGift;
    public AudioClip rewardSfx;
    public GameObject controlTut;
    public AudioClip gameStartSfx;
    public TextMeshProUGUI resumeLabel;
    public GameObject resumePanel;
    public GameObject mysteryBoxPanel;
    public GameObject mysteryBox;
    public Transform mysteryBoxPos;
    /// <summary>
    /// Car indices 2 to 58 that are missing from adUnlockableCars; Start fills this list and
    /// openMysteryBox draws from it.
    /// </summary>
    public List<int>adUnlockableCars = new List<int>();
    public List<int>buyableLockedCars = new List<int>();
    public GameObject mysteryCarBody;
    public AudioClip mysteryRewardSfx;
    public Image shareBtnImage;
    public GameObject shareCanvas;
    public AudioClip highscoreSfx;
    public bool telbetorSquare;
    public Transform telbetorSquareT;
    /// <summary>
    /// Set once the score passes the stored best; the game-over screens then punch the high-score
    /// label and play highscoreSfx.
    /// </summary>
    bool madeHighscore;
    spawner spawnerScript;
    /// <summary>
    /// Kept as a field so resetFeverMultiplier can kill the fever label animation that is still
    /// running.
    /// </summary>
    Sequence seq;
    public playerMovement playerMovementScript;
    public SingleJoystickPlayerController joyStickScript;
    public GameObject[] joystickController;
    /// <summary>
    /// Start fills this from the music object; index 1 plays while idle and index 2 during play,
    /// and startGame, revive and gameOver swap their volumes.
    /// </summary>
    AudioSource[] bgSpeakers;
    /// <summary>
    /// Kept after TakeScreenShot so that share can send the same image.
    /// </summary>
    Texture2D _screenShot;

    void Start()
    {
        // Reads the background music sources. Indices 1 and 2 must exist before startGame or
        // gameOver change their volumes.
        bgSpeakers = bgmusic.instance.GetComponents<AudioSource>();
        if(ES2.Exists("coin"))
        {
            coin = ES2.Load<int>("coin");
            foreach(TextMeshProUGUI a in coinLabel)
            {
                    a.text = coin + string.Empty;
            }
        }

        if(ES2.Exists("highScore"))
        {
            highScore = ES2.Load<int>("highScore");
            highScoreLabel.text = highScore + string.Empty;
        }

        // populate mystery box list
        for(int i = 2; i < 59; i++)
        {
            if(!adUnlockableCars.Contains(i))
            {
                buyableLockedCars.Add(i);
            }
        }
        Transform pSkin = player.transform.GetChild(0);
        // Uses car 1 when nothing is saved. A saved 0 means "random", and the block below replaces
        // it with one of the owned cars.
        int skinToAdd = ES2.Exists("equippedCar") ? ES2.Load<int>("equippedCar") : 1;
        List<int> purchasedCar = new List<int>();

        if(ES2.Exists("purchase"))
        {
            purchasedCar = ES2.LoadList<int>("purchase?tag=cars");
        }
        if(skinToAdd == 0)
        {
            purchasedCar.Remove(0);  
            int rand = Random.Range(0, purchasedCar.Count);
            int carId = purchasedCar[rand];
            skinToAdd = carId;
        }
        // The box is offered only if the player holds at least 200 coins, which is its price in
        // openMysteryBox, and a car is still left to win.
        if(coin >= 200)
        {
            if(carsLeftToBuy(purchasedCar))
            {
                shopIndicator.SetActive(true);
                mysteryBoxPanel.SetActive(true);   
                // The key only flags that the box has been shown. Once it exists, the box appears
                // in place with no slide. openMysteryBox deletes it, so the next offer animates
                // again.
                if(ES2.Exists("mysteryBox"))
                {
                    mysteryBox.transform.position = mysteryBoxPos.position;
                }
                else
                {
                    ES2.Save("freeGift", "mysteryBox");
                    // A zero-length tween snaps the box to the target height, then it slides in on
                    // X after half a second and gives a small punch when it lands.
                    mysteryBox.transform.DOMoveY(mysteryBoxPos.position.y, 0);
                    mysteryBox.transform.DOMoveX(mysteryBoxPos.position.x, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                    {
                        mysteryBox.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.5f, 5, 1);
                    });   
                }            
            }
        }
        // The skin index is a child index under the player's first child, so each car id must
        // match the order of the children in the scene.
        pSkin.GetChild(skinToAdd).gameObject.SetActive(true);
        activePlayerSkin = pSkin.GetChild(skinToAdd);

        if(skinToAdd == 22)
            player.transform.GetChild(1).gameObject.SetActive(false);

        
        // Calls addTimeScore once per second from the first second on. The points only count while
        // gameStarted is true.
        InvokeRepeating("addTimeScore", 1f, 1f);

        spawnerScript = GetComponent<spawner>();

        playerMovementScript = player.GetComponent<playerMovement>();
        joyStickScript = player.GetComponent<SingleJoystickPlayerController>();

        advert.instance.gameManagerScript = GetComponent<gameManager>();
    }

    void Update()
    {
        // The first tap during play hides the control tutorial.
        if(Input.GetMouseButtonDown(0) && gameStarted)
        {
            if(controlTut.activeSelf)
            {
                controlTut.SetActive(false);
            }
        }
        
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if(gameStarted)
        {        
            // Going to the background freezes scaled time and shows the resume panel. Coming back
            // runs a countdown before time is unfrozen.
            if(pauseStatus)
            {
                resumePanel.SetActive(true);
                Time.timeScale = 0;
            }
            else
            {
                StartCoroutine(resumeGame());
            }
        }
    }

    void addTimeScore()
    {
        // Adds one point each second. Because the amount is 1, addScore shows no "+" popup for it.
        StartCoroutine(addScore(1));
        if(gameStarted)
        {
            challengeManagerScript.saveProgress(1, 1);
            challengeManagerScript.saveProgress(6, 1);
        }
    }

    public void startGame()
    {
        gameStarted = true;
        spawnerScript.enabled = true;
        _speaker.PlayOneShot(gameStartSfx);
        // Silences the idle music track and brings up the in-game track.
        bgSpeakers[1].volume = 0f;
        bgSpeakers[2].volume = 0.08f;

    }

    public void showRewardedAdForRevive()
    {
        advert.instance.showRewardedAd("revive", null);
    }

    /// <summary>
    /// Brings the player back into the run. It gives three seconds of invincibility, restores
    /// health to 3, snaps every heart icon back to full scale and resets fever.
    /// </summary>
    public void revive()
    {
        StartCoroutine(makeInvincible(3f));
        iOSHapticController.instance.TriggerImpactMedium();
        // Only joystick players get the on-screen stick back, matching what gameOver turned off.
        if(playerMovementScript.usingJoystick)
        {
            joyStickScript.enabled = true;
            foreach(GameObject g in joystickController)
            {
               g.SetActive(true);
            }  
        }
        bgSpeakers[1].volume = 0f;
        bgSpeakers[2].volume = 0.08f;
        _speaker.PlayOneShot(reviveSfx);
        revivePanel.SetActive(false);
        gameoverPanel.SetActive(false);
        gamePanel.SetActive(true);
        gameStarted = true;
        player.SetActive(true);
        // Hides the first two children of the player's third child on revive.
        player.transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
        player.transform.GetChild(2).GetChild(1).gameObject.SetActive(false);
        playerMovementScript.health = 3;
        for(int i = 0; i < playerMovementScript.hpMeter.childCount; i++)
        {
            playerMovementScript.hpMeter.GetChild(i).DOScale(1f, 0f);
        }
        feverScript.resetFever();

    }

    /// <summary>
    /// Runs when the revive offer is declined or its timer runs out. It shows game over, may show
    /// an ad and plays the high-score effects.
    /// </summary>
    public void closeRevive()
    {
        gameoverPanel.SetActive(true);
        revivePanel.SetActive(false);
        if(!advert.instance.boughtNoAds)
        {
            advert.instance.checkIfWeCanShowAd();
        }

        if(madeHighscore)
        {
            highScoreLabel.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 1f, 5, 1f);
            _speaker.PlayOneShot(highscoreSfx);            
        }
    }

    /// <summary>
    /// Waits one second after the death before changing panels, so the death can play out first.
    /// </summary>
    public IEnumerator gameOver()
    {
        gameStarted = false;

        player.SetActive(false);
        gameoverGift.SetActive(true);
        if(playerMovementScript.usingJoystick)
        {
            joyStickScript.enabled = false;
            foreach(GameObject g in joystickController)
            {
               g.SetActive(false);
            }  
        }

        if(feverScript.isFever)
        {
            feverScript.toggleFever(false);
        }

        // Brings the idle track back and mutes the in-game track, the reverse of startGame.
        bgSpeakers[1].volume = 0.08f;
        bgSpeakers[2].volume = 0f;

        yield return new WaitForSeconds(1);
        gamePanel.SetActive(false);
        if(revived)
        {
            showGameOverScreen();
        }
        else
        {
            // The first death of a run sets the flag and offers a revive with a bar that drains
            // over four seconds.
            revived = true;
            revivePanel.SetActive(true);
            reviveBar.DOFillAmount(0f, 4f).OnComplete(
            delegate
            {
                // When the bar empties, game over opens only if the revive panel is still showing
                // and play has not resumed. This keeps a revived run from being ended by the old
                // timer.
                if(revivePanel.activeSelf && !gamePanel.activeSelf)
                {
                    closeRevive();
                }
            });
        }
        
    }

    void showGameOverScreen()
    {       
        gameoverPanel.SetActive(true);
        if(!advert.instance.boughtNoAds)
        {
            advert.instance.checkIfWeCanShowAd();
        }

        if(madeHighscore)
        {
            highScoreLabel.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 1f, 5, 1f);
            _speaker.PlayOneShot(highscoreSfx);            
        }

    }


    /// <summary>
    /// Returns true when the current score is at least 20% of the high score. For example, 30
    /// against 100 gives 30%, which is true. With floats, a high score of 0 gives infinity, which
    /// is true when score is positive, and NaN, which is false, when both are 0.
    /// </summary>
    bool canRevive()
    {
        bool status = false;
        float curScore = score;
        float hScore = highScore;

        float percent = curScore/hScore * 100;
        if(percent >= 20)
        {
            status = true;
        }
        return status;
    }

    public void restartGame()
    {
        Scene curScene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(curScene.buildIndex);

    }

    /// <summary>
    /// Adds points right away, then animates the main label one point per frame from the old total
    /// to the new one. Calls that overlap each write to the same label.
    /// </summary>
    public IEnumerator addScore(int amount)
    {
        if(gameStarted)
        {
            int tempScore = score;
            score += amount;
            challengeManagerScript.saveProgress(3, amount);
            challengeManagerScript.saveProgress(8, amount);
            foreach(TextMeshProUGUI a in scoreLabel)
            {
                a.text = score + string.Empty;
            }

            // A new best is saved, reported to the game service and shown at once, on every point
            // past the old record.
            if(score > highScore)
            {
                highScore = score;
                ES2.Save(highScore, "highScore");
                madeHighscore = true;
                gameServiceManager.instance.reportScore(highScore);
                highScoreLabel.text = highScore + string.Empty;
            }            

            // Only bonus amounts get a floating "+ amount" popup taken from the PoolBoss pool. The
            // one-point time ticks do not.
            if(amount != 1)
            {
                Transform fx = PoolBoss.SpawnInPool(scoreFx, scoreFxSpawnLoc.position, Quaternion.identity);
                fx.SetParent(scoreFxSpawnLoc);
                fx.localScale = new Vector3(1f, 1f, 1f);
                TextMeshProUGUI fxLab = fx.GetChild(0).GetComponent<TextMeshProUGUI>();
                fxLab.text = "+ " + amount;
            }

            while(tempScore < score)
            {
                // The wait is shorter than a frame, so in practice the count goes up once per
                // frame.
                yield return new WaitForSeconds(0.0001f);
                tempScore++;
                gameScoreLabel.text = tempScore + string.Empty;                
            }
        }
    }
    
    /// <summary>
    /// Each call raises the multiplier, and the bonus is four times that value: 4 points on the
    /// first call, 8 on the second, 12 on the third. The label flashes magenta and then back to
    /// white.
    /// </summary>
    public void giveFeverBonus()
    {
        feverMultiplier++;
        StartCoroutine(addScore(feverMultiplier * 4));
        iOSHapticController.instance.TriggerImpactLight();
        feverLabel.DOFade(1f, 0.25f);
        TextMeshProUGUI label = feverLabel.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        label.text = "X" + feverMultiplier;
        seq = DOTween.Sequence();
        seq.Append(label.DOColor(Color.magenta, 0.25f));
        seq.Join(label.transform.DOPunchScale(new Vector3(1.3f, 1.3f, 1.3f), 0.25f, 10, 1f));
        seq.Append(label.DOColor(Color.white, 0.25f));
        seq.Join(label.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f));
    }

    public void resetFeverMultiplier()
    {
        feverMultiplier = 0;
        if(seq != null)
            seq.Kill();
        feverLabel.transform.GetChild(0).GetComponent<TextMeshProUGUI>().DOFade(0f, 0.25f);
        feverLabel.DOFade(0f, 0.25f);
    }

    // add coin
    public IEnumerator addCoin(int amount)
    {
        int tempCoin = coin;
        coin += amount;
        ES2.Save(coin, "coin");
        
        challengeManagerScript.saveProgress(2, amount);
        challengeManagerScript.saveProgress(7, amount);
        
        int curIndex = 0;
        // Takes the last spawn point that is active in the hierarchy. If none is active, index 0
        // is used.
        for(int i = 0; i < coinUIFxSpawnLoc.Length; i++)
        {
            if(coinUIFxSpawnLoc[i].gameObject.activeInHierarchy)
            {
               curIndex = i; 
            }
        }

        yield return new WaitForSeconds(0.25f);
        Transform fx = PoolBoss.SpawnInPool(coinUIFx, coinUIFxSpawnLoc[curIndex].position, Quaternion.identity); 
        fx.SetParent(coinUIFxSpawnLoc[curIndex]);
        fx.localScale = new Vector3(1f, 1f, 1f);
        TextMeshProUGUI fxLab = fx.GetChild(0).GetComponent<TextMeshProUGUI>();
        fxLab.text = "+ " + amount;
        
        while(tempCoin < coin)
        {
            yield return new WaitForSeconds(0.01f);
            tempCoin++;
            foreach(TextMeshProUGUI a in coinLabel)
            {
                a.text = tempCoin + string.Empty;
            }
        }
    }

    public IEnumerator subCoin(int amount)
    {
        int tempCoin = coin;
        coin -= amount;
        ES2.Save(coin, "coin");

        // Under 200 coins the mystery box can no longer be bought, so the shop hint is hidden.
        if(coin < 200)
        {
            shopIndicator.SetActive(false);
        }  
        
        int curIndex = 0;
        for(int i = 0; i < coinUIFxSpawnLoc.Length; i++)
        {
            if(coinUIFxSpawnLoc[i].gameObject.activeInHierarchy)
            {
               curIndex = i; 
            }
        }

        Transform fx = PoolBoss.SpawnInPool(coinUIFx, coinUIFxSpawnLoc[curIndex].position, Quaternion.identity); 
        fx.SetParent(coinUIFxSpawnLoc[curIndex]);
        fx.localScale = new Vector3(1f, 1f, 1f);
        TextMeshProUGUI fxLab = fx.GetChild(0).GetComponent<TextMeshProUGUI>();
        fxLab.text = "- " + amount;
        
        while(tempCoin > coin)
        {
            yield return new WaitForSeconds(0.01f);
            tempCoin--;
            foreach(TextMeshProUGUI a in coinLabel)
            {
                a.text = tempCoin + string.Empty;
            }
        }
    }

    /// <summary>
    /// Sets invincibility on the player's movement script for the given number of seconds. While it
    /// lasts, a yoyo tween loops the skin material's alpha and texture power endlessly. After the
    /// wait the loop is killed and both values ease back to 0 and 1.
    /// </summary>
    public IEnumerator makeInvincible(float delay)
    {
        playerMovementScript.invincible = true;

        // This local sequence hides the seq field, so resetFeverMultiplier cannot stop this pulse.
        Sequence seq = DOTween.Sequence();         
        Material pMaterial = activePlayerSkin.GetComponent<MeshRenderer>().material;
        seq.Append(pMaterial.DOFloat(0.8f, "_Alpha", 0.15f));
        seq.Join(pMaterial.DOFloat(0.25f, "_MainTexPower", 0.15f));         
        seq.SetLoops(-1, LoopType.Yoyo);

        yield return new WaitForSeconds(delay);
        playerMovementScript.invincible = false;
        seq.Kill();
        pMaterial.DOFloat(0f, "_Alpha", 0.25f);
        pMaterial.DOFloat(1f, "_MainTexPower", 0.25f);
    }

    public void showRewardedAdForCoins(GameObject coinContainer)
    {
        advert.instance.showRewardedAd("coin", coinContainer);
    }

    public void giftCoins(int amount)
    {
        StartCoroutine(addCoin(amount));
        _speaker.PlayOneShot(rewardSfx);
        iOSHapticController.instance.TriggerImpactLight();

    }

    // load game publisher website
    public void publisher()
    {
        Application.OpenURL("http://publisher.example/");
    }

    // load game rate link
    public void rateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME");
    }

    IEnumerator resumeGame()
    {
        // Waits in real time because timeScale is still 0 from the pause. The 3-2-1 countdown
        // takes 1.5 seconds before play resumes.
        resumeLabel.text = 3 + string.Empty;
        yield return new WaitForSecondsRealtime(0.5f);
        resumeLabel.text = 2 + string.Empty;
        yield return new WaitForSecondsRealtime(0.5f);
        resumeLabel.text = 1 + string.Empty;
        yield return new WaitForSecondsRealtime(0.5f);

        Time.timeScale = 1;
        resumePanel.SetActive(false);
    }

    /// <summary>
    /// Charges 200 coins and plays the box animation: move to the centre, punch, shrink. When it
    /// finishes, a random car the player does not own is awarded and equipped. Both buttons stay
    /// disabled until the animation ends, so the box cannot be opened twice at once.
    /// </summary>
    public void openMysteryBox()
    {
        ES2.Delete("mysteryBox");

        StartCoroutine(subCoin(200));
        mysteryBoxPanel.GetComponent<Image>().enabled = true;
        mysteryBoxPanel.GetComponent<Button>().interactable = false;
        mysteryBox.transform.GetChild(0).GetComponent<Button>().interactable = false;
        _speaker.PlayOneShot(mysteryRewardSfx);
        Sequence seq = DOTween.Sequence();
        seq.Append(mysteryBox.transform.DOLocalMove(Vector3.zero, 0.25f));
        seq.Join(mysteryBox.transform.DOScale(2f, 0.25f));
        seq.Append(mysteryBox.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.5f, 10, 1f));
        seq.Join(mysteryBox.transform.DOPunchRotation(new Vector3(0, 0, 5), 0.5f, 10, 1f));
        seq.Append(mysteryBox.transform.DOScale(0, 0.25f));
        seq.SetEase(Ease.Linear);
        seq.OnComplete(()=>
        {
            iOSHapticController.instance.TriggerImpactLight();
            Transform pSkin = player.transform.GetChild(0);

            List<int>purchasedCar = new List<int>();
            if(ES2.Exists("purchase?tag=cars"))
            {
                purchasedCar = ES2.LoadList<int>("purchase?tag=cars");
            }


            // Turns off every skin and drops any owned index from the pool. Indices at or above
            // the skin child count are not checked against the owned list.
            for(int i = 0; i < pSkin.childCount; i++)
            {
                pSkin.GetChild(i).gameObject.SetActive(false);
                if(purchasedCar.Contains(i))
                {
                    buyableLockedCars.Remove(i);
                }
            }

            int rand = Random.Range(0, buyableLockedCars.Count);
            int carId = buyableLockedCars[rand];
            // The new car is added to the saved owned list and stored as the equipped car, so the
            // next scene load starts with it.
            purchasedCar.Add(carId);
            ES2.Save(purchasedCar, "purchase?tag=cars");
            mysteryCarBody.SetActive(true);
            Transform body = mysteryCarBody.transform.GetChild(carId);
            body.gameObject.SetActive(true);
            body.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f, 8, 1);

            pSkin.GetChild(carId).gameObject.SetActive(true);
            activePlayerSkin = pSkin.GetChild(carId);
            ES2.Save(carId, "equippedCar");
            // Turns the player's second child back on, which Start hides when car 22 is equipped.
            player.transform.GetChild(1).gameObject.SetActive(true);

            mysteryBoxPanel.GetComponent<Button>().interactable = true;
            mysteryBox.transform.GetChild(0).GetComponent<Button>().interactable = true;
        });

    }


    public void closeMysteryBox()
    {
        for(int i = 0; i < mysteryCarBody.transform.childCount; i++)
        {
            mysteryCarBody.transform.GetChild(i).gameObject.SetActive(false);
        }
        mysteryCarBody.SetActive(false);
        mysteryBoxPanel.SetActive(false);
    }

    /// <summary>
    /// Moves the camera, renders one 1024×1024 frame with the share canvas showing, and copies it
    /// into _screenShot. It then resets the camera and render target and puts the image on the
    /// share button.
    /// </summary>
    public void TakeScreenShot()
    {
        shareCanvas.SetActive(true);
        shareCanvas.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = highScore + string.Empty;
        shareCanvas.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = score + string.Empty;

        _cam.localPosition = new Vector3(0, 5f, 80f);
        RenderTexture rt = new RenderTexture(1024, 1024, 24);
        _cam.GetComponent<Camera>().targetTexture = rt;
        _screenShot = new Texture2D(1024, 1024, TextureFormat.RGB24, false);
        _cam.GetComponent<Camera>().Render();
        RenderTexture.active = rt;
        _screenShot.ReadPixels(new Rect(0, 0, 1024, 1024), 0, 0);
        _screenShot.Apply();
        _cam.GetComponent<Camera>().targetTexture = null;
        RenderTexture.active = null; // added to avoid errors
        // The temporary render texture is released once its pixels have been copied into the
        // Texture2D.
        Destroy(rt);

        Sprite _spriteScreenShot = Sprite.Create(_screenShot, new Rect(0, 0, 1024, 1024), new Vector2(0, 0));
        shareBtnImage.sprite = _spriteScreenShot;
        shareCanvas.SetActive(false);
        _cam.localPosition = Vector3.zero;
    }

    public void share()
    {
        gameServiceManager.instance.share(_screenShot, score);
    }

    public void showLeadersboard()
    {
        gameServiceManager.instance.ShowLeaderboard();
    }

    /// <summary>
    /// Returns true as soon as one pool entry is missing from boughtCars, and false if the pool is
    /// empty or every car in it is owned.
    /// </summary>
    bool carsLeftToBuy(List<int> boughtCars)
    {
        foreach(int i in buyableLockedCars)
        {
            if(!boughtCars.Contains(i))
            {
                return true;
            }
        }
        return false;
    }
}
