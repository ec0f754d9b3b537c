/*
 * Controls the flicked ball in the Game scene. Update records a mouse press. FixedUpdate spends
 * its first two steps counting TagScore bonuses into maxscores, then starts a single flick when a
 * press lands near the ball. After a short delay it applies the drag as force, collects bonuses
 * within reach, and calls ShowComplete once the ball falls off or settles.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    public GameObject[] allLevels;
    public GameObject[] scores;

    /// <summary>
    /// Number of physics steps spent counting bonuses before play begins.
    /// </summary>
    private int firstUpdateFrame=2;

    private float dt;
    private float r;
    private float gr;
    private Vector3 m;
    public bool t;
    private Vector3 v0,v1,vm;
    public float ft;
    /// <summary>
    /// Set by a press in Update, which runs every frame, and cleared by the next physics step, as a
    /// frame may run none.
    /// </summary>
    private bool pressed;

    void Awake () {
        // dt is the flick delay timer, r the grab radius around the ball and gr the gravity
        // applied once it is flicked. Gravity stays 0 until then, so the ball waits in place.
        dt=0.18f;
        r=0.8f;
        GetComponent<Rigidbody2D>().gravityScale=0;
        t=false;
        firstUpdateFrame=2;

        JALSANIX.Instance.scores=0;
        // Start position, used later to tell a settled ball from one that never moved.
        v0=transform.position;

        gr=0.6f;
    }


    void OnCollisionEnter2D (Collision2D col) {
        if (col.gameObject.name == "matice") {
            if (JALSANIX.Instance.sounds&&!GameObject.Find("SoundIce").GetComponent<AudioSource>().isPlaying) {
                GameObject.Find("SoundIce").GetComponent<AudioSource>().Play();
            }
        } else if (col.gameObject.name == "matjump") {
            if (JALSANIX.Instance.sounds&&!GameObject.Find("SoundIce").GetComponent<AudioSource>().isPlaying) {
                GameObject.Find("SoundJump").GetComponent<AudioSource>().Play();
            }
        } else {
            if (JALSANIX.Instance.sounds&&!GameObject.Find("SoundIce").GetComponent<AudioSource>().isPlaying) {
                GameObject.Find("SoundBlock").GetComponent<AudioSource>().Play();
            }
        }
    }


    void Update () {
        if(Input.GetMouseButtonDown(0)) pressed=true;
    }

	void FixedUpdate () {

        if(firstUpdateFrame>0){

            scores = GameObject.FindGameObjectsWithTag("TagScore");
            int count=0;
            for(int q=0;q<scores.Length;q++){
                if(scores[q]!=null){
                    count++;
                }
            }
            JALSANIX.Instance.maxscores=count;
            firstUpdateFrame--;

        }else{

            if(!JALSANIX.Instance.pause) ft+=Time.deltaTime;

            m = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            m = new Vector3(m.x, m.y, 0);

            // dt equals its starting 0.18 only before any flick, and nothing in this class resets
            // it after Awake, so each level allows one flick.
            if(!JALSANIX.Instance.pause&&pressed && Vector3.Distance(transform.position,m)<r && dt==0.18f){
                GetComponent<Rigidbody2D>().gravityScale=gr;

                vm=m;

                t = true;
            }
            if(t==true){
                dt-=Time.deltaTime;
                if(dt<0){
                    // Drag vector from the press point to the pointer once the delay runs out; for
                    // example, pressing at (0,0) with the pointer at (1,0.5) gives a force of
                    // (200,100).
                    v1 = new Vector3(m.x-vm.x, m.y-vm.y, 0);
                    t=false;
                    GetComponent<Rigidbody2D>().AddForce(new Vector2(v1.x,v1.y)*200f);
                    GetComponent<Rigidbody2D>().AddTorque(vm.x-v1.x);
                }
            }

            // Ends the level when the game is unpaused and the ball is below y -5. It also ends
            // when the ball has left its start, more than 5 unpaused seconds have passed and its
            // speed is under 0.001. ShowComplete sets pause, so this fires once.
            if(!JALSANIX.Instance.pause&&transform.position.y<-5||(!JALSANIX.Instance.pause&&v0!=transform.position&&ft>5&&Vector2.Distance(GetComponent<Rigidbody2D>().velocity, new Vector2(0,0))<0.001f))
            {
                if(JALSANIX.Instance.pause)
                {
                    JALSANIX.Instance.pause=false;
                    GameObject.Find("bPause").GetComponent<jalsanixButton>().isLock=false;
                    Destroy(GameObject.Find("MenuPause"));
                }
                JALSANIX.Instance.ShowComplete();
                // Locks the game scene's pause button while the completion screen is shown.
                GameObject.Find("Main Camera").GetComponent<jalsanixGame>().bPause.isLock=true;
            }



            for(int i=0;i<scores.Length;i++){
                // Bonuses within 0.5 units are collected; a collected entry is cleared at once, as
                // Destroy only takes effect at the end of the frame, after any further physics steps.
                if(scores[i]!=null && Vector3.Distance(transform.position, scores[i].transform.position)<0.5){
                    Destroy(scores[i]);
                    scores[i]=null;
                    if(JALSANIX.Instance.sounds&&!GameObject.Find("SoundBonus").GetComponent<AudioSource>().isPlaying) {
                        GameObject.Find("SoundBonus").GetComponent<AudioSource>().Play();
                    }
                    JALSANIX.Instance.scores++;
                }
            }
        }
        pressed=false;
	}
}
