/*
 * Level-select screen where button i starts level i+1 and Back returns to the main menu.
 */
using UnityEngine;

public class jalsanixLevels : MonoBehaviour {

    public jalsanixButton bBack;
    public jalsanixButton[] bLevels;

    void Awake () {
        // Locks every button from index openedlevels on; for example, openedlevels 3 leaves
        // buttons 0-2 (levels 1-3) usable.
        for(int i=JALSANIX.Instance.openedlevels;i<bLevels.Length;i++){
            this.bLevels[i].isLock=true;
        }
    }

    void CheckButtons()
    {
        if(bBack.isHit){
            Application.LoadLevel("MainMenu");
        }else{
            for(int i=0;i<bLevels.Length;i++){
                if(bLevels[i].isHit&&JALSANIX.Instance.openedlevels>=(i+1)){
                    // The Game scene reads currentlevel, for example in DestroyFLevel, to decide
                    // which level objects survive.
                    JALSANIX.Instance.currentlevel=(i+1);
                    Application.LoadLevel("Game");
                }
            }
        }
    }

    void Update () {
        JALSANIX.Instance.UpdateGame();
        CheckButtons();
    }
}
