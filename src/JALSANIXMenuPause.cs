/*
 * Pause menu driven by button polling: Back resumes in place, Restart reloads the Game scene and
 * Menu goes to level select. Each clears the shared pause flag first.
 */
using UnityEngine;

public class jalsanixMenuPause : MonoBehaviour {

    public jalsanixButton bBack;
    public jalsanixButton bRestart;
    public jalsanixButton bMenu;

	void CheckButtons()
    {
        if(bBack!=null&&bBack.isHit){
            JALSANIX.Instance.pause=false;
            // Unlocks the game scene's pause button, found by name, which was locked when this
            // menu opened.
            GameObject.Find("bPause").GetComponent<jalsanixButton>().isLock=false;
            Destroy(gameObject);
        }else if(bRestart.isHit){
            JALSANIX.Instance.pause=false;
            Application.LoadLevel("Game");
        }else if(bMenu.isHit) {
            // Pause is cleared before loading, because the flag lives on the shared JALSANIX state.
            JALSANIX.Instance.pause=false;
            Application.LoadLevel("Levels");
        }
    }

	void Update () {
        CheckButtons();
	}
}
