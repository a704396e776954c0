/*
 * Steers the car and handles what it touches. A held finger turns it while the game runs without
 * the joystick. A touched coin is despawned and counted for coins and fever. A touched cop is
 * despawned and queued to come back; unless the car is invincible, it also costs one health, shows
 * damage, and at zero starts game over.
 */
using UnityEngine;
using DG.Tweening;

public class playerMovement : MonoBehaviour
{
    public bool usingJoystick;
    public int health = 3;
    public Transform hpMeter;
    public bool invincible;
    public float turnSpeed = 120f;
    public gameManager gameManagerScript;
    spawner spawnerScript;

    void Start()
    {
        spawnerScript = gameManagerScript.GetComponent<spawner>();
    }

    // a finger held on the left or right half of the screen steers
    void Update()
    {
        if(!usingJoystick && gameManagerScript.gameStarted && Input.GetMouseButton(0))
        {
            // The car turns at turnSpeed degrees a second toward the held half, and left of centre
            // is negative, so at 120 and a 1/32 s frame it turns 3.75 degrees a frame.
            float side = Input.mousePosition.x < Screen.width / 2f ? -1f : 1f;
            transform.eulerAngles += new Vector3(0f, side * turnSpeed * Time.deltaTime, 0f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.name == spawnerScript.coinPrefab.name)
        {
            PoolBoss.Despawn(other.transform);
            gameManagerScript.StartCoroutine(gameManagerScript.addCoin(1));
            gameManagerScript.feverScript.coinCollected();
            return;
        }

        // Cops are told apart by name, and their index in copPrefab goes to spawn so the same kind
        // returns 1 to 3 seconds later.
        int copId = System.Array.FindIndex(spawnerScript.copPrefab, c => c.name == other.name);
        if(copId < 0)
            return;
        PoolBoss.Despawn(other.transform);
        spawnerScript.StartCoroutine(spawnerScript.spawn(Random.Range(1f, 3f), copId, true));
        if(invincible)
            return;

        health--;
        // health is lowered first, so the first hit shrinks hp child 2, the second child 1, and
        // the third sends it to game over.
        hpMeter.GetChild(health).DOScale(0f, 0.25f);
        iOSHapticController.instance.TriggerImpactMedium();
        if(health == 2)
        {
            // Child 2 of the car is the damage object: smoke shows at 2 health, fire at 1.
            transform.GetChild(2).GetChild(0).gameObject.SetActive(true);
        }
        else if(health == 1)
        {
            transform.GetChild(2).GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            gameManagerScript.StartCoroutine(gameManagerScript.gameOver());
        }
    }
}
