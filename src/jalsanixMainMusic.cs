using UnityEngine;

public class jalsanixMainMusic : MonoBehaviour {

    /// <summary>
    /// Instance always points at the most recently woken music object.
    /// </summary>
    public static jalsanixMainMusic Instance { get; private set; }

    public void Awake () {
        Instance = this;
        // The music object outlives scene loads, so music plays on across scenes.
        DontDestroyOnLoad(this.gameObject);
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Mutes through volume rather than stopping, so playback keeps its place.
    /// </summary>
    public void SoundsOffOn(bool b) {
        if(b)
            GetComponent<AudioSource>().volume=1;
        else
            GetComponent<AudioSource>().volume=0;
    }
}
