/*
 * Fades the material's alpha by 1/1.75 per second and destroys the object once it is transparent,
 * about 1.75 seconds from full opacity.
 */
using UnityEngine;

public class Destroy2sec : MonoBehaviour {

    void Update () {
        GetComponent<Renderer>().material.color-=new Color(0,0,0,Time.deltaTime/1.75f);
        if(GetComponent<Renderer>().material.color.a<=0)
        {
            Destroy(gameObject);
        }
    }
}
