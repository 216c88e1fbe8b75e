/*
 * Keeps the first music player alive across scene loads and starts its track once; copies arriving
 * with later scenes destroy themselves, so they never restart playback.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;

    public AudioSource music;

	void Awake()
    {
		if (instance == null)
        {
			instance = this;
			DontDestroyOnLoad(gameObject);
            music.Play();
        }
		else
        {
			Destroy(gameObject);
			return;
		}
            
	}

	void Start ()
    {
	}

    void Update()
    {
        
    }
}
