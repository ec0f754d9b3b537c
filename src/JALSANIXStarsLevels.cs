/*
 * On wake, keeps only as many of the three star objects as the stored rating for level. For
 * example, 1 keeps star1 alone, while 3 or any other value keeps all three.
 */
using UnityEngine;

public class jalsanixStarsLevels : MonoBehaviour {

    public int level;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    void Awake () {
        if(JALSANIX.Instance.starslevels[this.level]==0)
        {
            Destroy(star1);
            Destroy(star2);
            Destroy(star3);
        }else if(JALSANIX.Instance.starslevels[this.level]==1){
            Destroy(star2);
            Destroy(star3);
        }else if(JALSANIX.Instance.starslevels[this.level]==2){
            Destroy(star3);
        }
    }
}
