/*
 * Counts wake-ups on the shared JALSANIX object and, on a supported platform, initializes Unity
 * Ads and queues one ad every fifth Awake. OnGUI then shows that ad, with the game paused, as soon
 * as the service reports it is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsUnity : MonoBehaviour {

    public bool showAds=false;

    void Awake () {

        if(Advertisement.isSupported){
            Advertisement.allowPrecache = true;
            JALSANIX.Instance.adcount++;
            // Counting from 0, the fifth Awake reaches 5, which resets the counter and queues one
            // ad.
            if(JALSANIX.Instance.adcount>=5) {
                JALSANIX.Instance.adcount=0;
                showAds=true;
                Advertisement.Initialize("YOUR_GAME_ID",false);
            }
        }else{
            Debug.Log("Platform not supported");
        }
    }

    void OnGUI () {
        if (Advertisement.isReady() && showAds) {
            
            // Show with default zone, pause engine and print result to debug log 
            showAds=false;

            Debug.Log("Showing ADS!!!");
            ShowOptions options = new ShowOptions();
            options.pause = true;
            options.resultCallback = (result) => { 
                Debug.Log(result.ToString());
            };
            Advertisement.Show(null, options);
        }
    }
}
