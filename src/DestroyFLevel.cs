/*
 * Removes the object on wake unless LevelNumber equals the current level.
 */
using UnityEngine;

public class DestroyFLevel : MonoBehaviour {

    public int LevelNumber;

    void Awake () {
        if(JALSANIX.Instance.currentlevel!=this.LevelNumber)
        Destroy(gameObject);
    }
}
