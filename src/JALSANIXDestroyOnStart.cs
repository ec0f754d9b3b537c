/*
 * Deletes its object as soon as it wakes, each time the scene loads.
 */
using UnityEngine;

public class jalsanixDestroyOnStart : MonoBehaviour {

    void Awake () {
        Destroy(gameObject);
    }
}
