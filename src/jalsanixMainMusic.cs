using UnityEngine;

public class jalsanixMainMusic : MonoBehaviour {

    /// <summary>
    /// Instance points at the first music object woken; one woken after it, when its scene loads
    /// again, removes itself so a single copy plays.
    /// </summary>
    public static jalsanixMainMusic Instance { get; private set; }

    public void Awake () {
        if(Instance!=null){
            Destroy(this.gameObject);
            return;
        }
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
