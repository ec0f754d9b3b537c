/*
 * Pulses a sprite's scale: t starts at 0.55 and gains 0.02·sin(10·elapsed) each frame, scaled by
 * k, and sortl sets the draw order.
 */
using UnityEngine;

public class scoreanim : MonoBehaviour {

    private float dt;
    private float t=0.55f;
    public float k=1f;
    public int sortl=1;

    void Awake () {
        GetComponent<SpriteRenderer>().sortingOrder = this.sortl;
    }

    void Update () {
        

        dt+=Time.deltaTime;
        t+=0.02f*Mathf.Sin(dt*10f);

        transform.localScale=new Vector3(k*t,k*t,1);
    }
}
