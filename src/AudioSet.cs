using UnityEngine;

public class AudioSet : MonoBehaviour
{

    public AudioSource adsrce;

    float val;

    // Start is called before the first frame update
    void Start()
    {
        // An unsaved "Music" key gives 0.5, as for AudioManager.
        val = PlayerPrefs.GetFloat("Music", 0.5f);
        adsrce.volume = val;
    }
 
}
