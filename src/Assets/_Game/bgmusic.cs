using UnityEngine;

// the music object: AudioSource 0 sounds, 1 menu music, 2 game music; kept across scene loads
public class bgmusic : MonoBehaviour
{
    public static bgmusic instance;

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
}
