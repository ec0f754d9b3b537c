using UnityEngine;

/// <summary>
/// Main menu: the sounds button flips JALSANIX.sounds, changes its icon and mutes or unmutes the
/// music.
/// </summary>
public class jalsanixMain : MonoBehaviour {
    
    public jalsanixButton bStart;
    public jalsanixButton bSounds;
    public jalsanixButton bExit;
    public Sprite son;
    public Sprite soff;

    /// <summary>
    /// Sets the icon from the current setting, because JALSANIX.sounds outlives the menu scene.
    /// </summary>
    void Awake(){
        if(JALSANIX.Instance.sounds)
        {
            GameObject.Find("bSounds").GetComponent<SpriteRenderer>().sprite=son;
        }else
        {
            GameObject.Find("bSounds").GetComponent<SpriteRenderer>().sprite=soff;
        }
    }

    void CheckButtons()
    {
        if(bStart.isHit){
            Application.LoadLevel("Levels");
        }else if(bSounds.isHit){
            JALSANIX.Instance.sounds=!JALSANIX.Instance.sounds;
            if(JALSANIX.Instance.sounds)
            {
                GameObject.Find("bSounds").GetComponent<SpriteRenderer>().sprite=son;
            }else
            {
                GameObject.Find("bSounds").GetComponent<SpriteRenderer>().sprite=soff;
            }
            jalsanixMainMusic.Instance.SoundsOffOn(JALSANIX.Instance.sounds);
        }else if(bExit.isHit){
            Application.Quit();
        }
    }
                                                       
    void Update () {
        JALSANIX.Instance.UpdateGame();
        CheckButtons();
    }
}
