/*
 * Keeps enemies and coins coming in the chase scene: Start staggers the first maxCops cops and
 * places maxCoins coins one per spawn point, then a coin spawns every 3 s. Update reads the
 * gameManager score to play radio chatter once at set scores and to raise maxCops, each raise
 * spawning one more cop. The spawn coroutine places pooled prefabs at a random spawn point
 * flattened to y 0, playing a clip chosen by id and whether it is a respawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class spawner : MonoBehaviour
{
    public bool canPlayRadio;
    public Transform[] copPrefab;
    public Transform coinPrefab;
    public Transform spawnPoints;
    public Transform coinSpawnPoints;
    public int maxCops;
    public int maxCoins;
    public int coinsPooled;
    public GameObject spawnedTank;
    public AudioClip[] copSpawnSfx;
    public AudioSource _speaker;
    public bool radio_1;
    public bool radio_2;

    gameManager gameManagerScript;
    /// <summary>
    /// -1 means pick a random coin point; Start sets it to force a specific child index for the
    /// initial coins.
    /// </summary>
    int tempCoinSpawnPoints = -1; 

    void Start()
    {
        gameManagerScript = GetComponent<gameManager>(); 
        for (int i = 0; i < maxCops; i++)
        {
            // The loop index is the delay, so cop i appears after i seconds; id 0 plays no radio
            // clip.
            StartCoroutine(spawn(i, 0, false));
        }

        for (int i = 0; i < maxCoins; i++)
        {
            tempCoinSpawnPoints = i;
            // Forces coin i onto child i, so coinSpawnPoints needs at least maxCoins children.
            spawnCoin();
        }
        InvokeRepeating("spawnCoin", 3f, 3f);
    }

    void Update()
    {
        if(gameManagerScript.score > 45 && radio_1 == false)
        {
            radio_1 = true;
            // Integer Random.Range excludes the upper bound, so this plays clip 4 or 5.
            _speaker.PlayOneShot(copSpawnSfx[Random.Range(4, 6)]);
        }
        if (gameManagerScript.score > 170 && radio_2 == false)
        {
            radio_2 = true;
            _speaker.PlayOneShot(copSpawnSfx[6]);
        }
        // Else-if chain: one raise per frame until the cap is met, e.g. at score 201 with maxCops
        // 3 it reaches 5 over two frames; later tiers add one cop each.
        if (gameManagerScript.score > 200 && maxCops < 5)
        {
            increaseCopCount(1);
        }
        else if(gameManagerScript.score > 450 && maxCops < 6)
        {
            increaseCopCount(1);
        }
        else if (gameManagerScript.score > 750 && maxCops < 7)
        {
            increaseCopCount(2);
        }
        else if (gameManagerScript.score > 1000 && maxCops < 8)
        {
            increaseCopCount(3);
        }
    }

    public IEnumerator spawn(float randomDelay, int id, bool respawned)
    {
        yield return new WaitForSeconds(randomDelay);
        // id 0 spawns silently; respawns play only outside the radio cooldown, first spawns of id
        // 1 use clip 0 or 1, higher ids their own clip.
        if(id > 0)
        {
            if (respawned)
            {
                if (canPlayRadio)
                {
                    StartCoroutine(radioCooldown());
                    _speaker.PlayOneShot(copSpawnSfx[id]);
                }
            }
            else
            {
                if (id > 1)
                {
                    _speaker.PlayOneShot(copSpawnSfx[id]);
                }
                else
                {
                    _speaker.PlayOneShot(copSpawnSfx[Random.Range(0, 2)]);
                }
            }

        }

        int i = Random.Range(0, spawnPoints.childCount);
        Vector3 _spawnPos = spawnPoints.GetChild(i).position;
        _spawnPos.y = 0f;
        PoolBoss.SpawnInPool(copPrefab[id], _spawnPos, Quaternion.identity);
    }

    public void spawnCoin()
    {
        int i = Random.Range(0, coinSpawnPoints.childCount);
        if(tempCoinSpawnPoints > -1)
        {
            i = tempCoinSpawnPoints;
        }

        Vector3 _spawnPos = coinSpawnPoints.GetChild(i).position;
        _spawnPos.y = 0f;

        for (int coinsPerSpawn = 1, c = 0; c < coinsPerSpawn; ++c)
        {
            // Coins stop spawning once the pool's live clones reach coinsPooled.
            if (PoolBoss.PoolItemInfoByName(coinPrefab.name).SpawnedClones.Count < coinsPooled)
            {
                Transform _spawnedCoinInPool = PoolBoss.SpawnInPool(coinPrefab, _spawnPos, Quaternion.Euler(0f, Random.Range(0, 360), 0f));

                if (c > coinsPerSpawn / 2)
                {
                    _spawnedCoinInPool.DOMoveX(_spawnedCoinInPool.position.x + c / 2 * 5, 0f);
                    _spawnedCoinInPool.DOMoveZ(_spawnedCoinInPool.position.z + c / 2 * 5, 0f);
                }
                else
                {
                    _spawnedCoinInPool.DOMoveX(_spawnedCoinInPool.position.x + c * 5, 0f);
                }

            }
        }
        // Reset so InvokeRepeating calls fall back to random points.
        tempCoinSpawnPoints = -1;
    }

    void increaseCopCount(int copId)
    {
        // maxCops always rises by one; the argument only selects the cop prefab and its radio
        // clip.
        maxCops++;
        StartCoroutine(spawn(Random.Range(0.1f, 0.5f), copId, false));
    }

    IEnumerator radioCooldown()
    {
        canPlayRadio = false;
        // Integer range, so respawn chatter is muted for 15 to 19 seconds.
        yield return new WaitForSeconds(Random.Range(15, 20));
        canPlayRadio = true;
    }
}
