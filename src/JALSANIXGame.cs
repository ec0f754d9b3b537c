/*
 * Drives the game scene each frame; while the game is not paused, a hit on the pause button opens
 * the pause menu.
 */
using UnityEngine;

public class jalsanixGame : MonoBehaviour {    
    public jalsanixButton bPause;

    void CheckButtons()
    {
        if(bPause.isHit&&!JALSANIX.Instance.pause){
            JALSANIX.Instance.ShowPause();
            // The button is locked so it cannot open a second menu; the pause menu's Back unlocks
            // it.
            bPause.isLock=true;
        }
    }

    void Awake () {

    }

    void Update () {
        JALSANIX.Instance.UpdateGame();
        if(!JALSANIX.Instance.pause) CheckButtons();
    }
}
