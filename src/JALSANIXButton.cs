/*
 * A clickable sprite button that menu scripts poll each frame. isDown follows the mouse, isHit is
 * a short-lived press signal, and isLock blocks input and dims the sprite to half alpha.
 */
using UnityEngine;

public class jalsanixButton : MonoBehaviour {

    public bool isDown;
    public bool isHit;
    public bool isLock;
    private bool prev;
    Vector3 normalScale=new Vector3(1,1,1);
    public float fResize=0.8f;

    void OnMouseDown() {
        if(!isLock){
            isHit=true;
            isDown=true;
            prev=true;

            if(JALSANIX.Instance.sounds)
            GameObject.Find("SoundClick").GetComponent<AudioSource>().Play();
        }
    }
    void OnMouseUp() {
        if(!isLock){
            isDown=false;
            isHit=false;
        }
    }
    void Update () {
        if(!isLock){
            gameObject.GetComponent<Renderer>().material.color=new Color(1f,1f,1f, 1f);            
            if(isDown){
                // A pressed button shrinks to fResize of its normal size, 0.8 by default.
                this.transform.localScale=normalScale*fResize;

                // prev lets isHit survive the Update in the press frame and clears it on the next,
                // so a held button does not report a hit every frame.
                if(!prev)
                isHit=false;
                prev=false;
            }
            else{
                this.transform.localScale=normalScale;
            }
        }else{
            isDown=false;
            isHit=false;
            this.transform.localScale=normalScale;
            gameObject.GetComponent<Renderer>().material.color=new Color(1f,1f,1f, 0.5f);    
        }
    }
}
