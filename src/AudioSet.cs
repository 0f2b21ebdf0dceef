using UnityEngine;

public class AudioSet : MonoBehaviour
{

    public AudioSource adsrce;

    float val;

    // Start is called before the first frame update
    void Start()
    {
        // No default is given, so an unsaved "Music" key gives volume 0.
        val = PlayerPrefs.GetFloat("Music");
        adsrce.volume = val;
    }
 
}
