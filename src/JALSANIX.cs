/*
 * Holds shared game state behind the static Instance: per-level stars, the unlocked level count,
 * score, and the pause and sound flags. Awake sets defaults, sizes the star array, loads progress
 * from PlayerPrefs and then publishes Instance. ShowComplete turns the collected score into a star
 * rating, unlocks the next level and saves both. ShowPause and ShowComplete each spawn their menu
 * prefab and set pause.
 */
using UnityEngine;

public class JALSANIX : MonoBehaviour {

    public static JALSANIX Instance { get; private set; }
    public int adcount;
    public int maxscores;
    public int scores;
    public int maxlevels;
    public int openedlevels;
    public int currentlevel;
    public int[] starslevels;
    public bool pause;
    public GameObject goPause;
    public GameObject goComplete;
    public bool sounds=true;

    public void PPrefInit() {

        for(int i=1;i<=this.maxlevels;i++){
            Debug.Log("prelevel"+i+"="+starslevels[i]);
        }

        for(int i=1;i<=this.maxlevels;i++){
            // A level with no saved key gets 0 stars, and that 0 is written back so the key exists
            // next time.
            if(PlayerPrefs.HasKey("level"+i))
            {
                starslevels[i]=PlayerPrefs.GetInt("level"+i);
            }else{
                starslevels[i]=0;
                PlayerPrefs.SetInt("level"+i,starslevels[i]);
            }
        }

        for(int i=1;i<=this.maxlevels;i++){
            Debug.Log("postlevel"+i+"="+starslevels[i]);
        }

        if(PlayerPrefs.HasKey("opn"))
        {
            this.openedlevels=PlayerPrefs.GetInt("opn");
        }else{
            // With no saved progress, only level 1 is open.
            this.openedlevels=1;
        }

        Debug.Log("opendlevel="+openedlevels);
    }


    public void Awake () {
        this.scores=0;

        this.openedlevels=1;
        this.currentlevel=1;
        this.maxlevels=16;//kol urovnei
        // One extra slot lets stars be indexed by level number 1..16; this class leaves slot 0 at
        // 0.
        this.starslevels=new int[this.maxlevels+1];

        PPrefInit();

        // Instance is set last, so code that reads it during PPrefInit would not see this object.
        Instance = this;
    }
    public void ShowPause() {
        Instantiate(goPause);
        this.pause=true;
    }

    public void ShowComplete() {
        Instantiate(goComplete);

        // Integer percentage of bonuses collected; for example, 7 of 10 gives 70, which falls in
        // the two-star band. The bands are 90 and up for three stars, 70 for two and 50 for one;
        // below 50 nothing is unlocked or saved.
        int percent=100*this.scores/this.maxscores;
        int stars;

        if(percent>=90) {
            stars=3;
            // Finishing the highest open level unlocks the next one; replaying an earlier level
            // leaves openedlevels unchanged.
            if(this.currentlevel==this.openedlevels){
                this.openedlevels++;
            }
            PlayerPrefs.SetInt("opn",this.openedlevels);

            // Only a better result overwrites the stored stars, so a replay never lowers a record.
            if(stars>this.starslevels[this.currentlevel]) {
                this.starslevels[this.currentlevel]=stars;
                PlayerPrefs.SetInt("level"+this.currentlevel,this.starslevels[this.currentlevel]);
            }
            
        }else if(percent>=70) {
            // The completion prefab's star objects are found by name and removed down to the
            // earned count.
            Destroy(GameObject.Find("star3"));
            stars=2;
            if(this.currentlevel==this.openedlevels){
                this.openedlevels++;
            }
            PlayerPrefs.SetInt("opn",this.openedlevels);

            if(stars>this.starslevels[this.currentlevel]) {
                this.starslevels[this.currentlevel]=stars;
                PlayerPrefs.SetInt("level"+this.currentlevel,this.starslevels[this.currentlevel]);
            }
        }else if(percent>=50) {
            Destroy(GameObject.Find("star3"));
            Destroy(GameObject.Find("star2"));
            stars=1;
            if(this.currentlevel==this.openedlevels){
                this.openedlevels++;
            }
            PlayerPrefs.SetInt("opn",this.openedlevels);

            if(stars>this.starslevels[this.currentlevel]) {
                this.starslevels[this.currentlevel]=stars;
                PlayerPrefs.SetInt("level"+this.currentlevel,this.starslevels[this.currentlevel]);
            }
        }else {
            Destroy(GameObject.Find("star3"));
            Destroy(GameObject.Find("star2"));
            Destroy(GameObject.Find("star1"));
            stars=0;
        }

        GameObject.Find("ProgressText").GetComponent<UnityEngine.UI.Text>().text="  "+percent+"%";

        this.pause=true;
    }

    public void UpdateGame()
    {
    }
}
