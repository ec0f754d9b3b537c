/*
 * Fakes a loading bar: at short random intervals progress t grows by a random step, bars show in
 * proportion to t out of 10, and scene 1 loads once t passes 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class jalsanixLoading : MonoBehaviour {

	public GameObject[] LoadBar;
	public float t;

	private float speed = 10;

	public float dt;

	void Awake () {
		dt = 0.3f;
		t = 0.0f;
		for (int i=0; i < this.LoadBar.Length; ++i) {
						this.LoadBar [i].GetComponent<Renderer>().enabled = false;
				}
	}
	void Update ()
	{
		dt -= Time.deltaTime;

		if (dt < 0.0f) {
			dt = Random.Range (0.0f, 0.1f);
			this.t += Random.Range (1.0f, speed)*10*Time.deltaTime;
			for (int i=0; i < this.LoadBar.Length; ++i) {
				// Compares bar i's integer percent position with t as a percent of 10; with 10
				// bars and t = 3, bars 0 to 2 show.
				if( 100*i/this.LoadBar.Length <100f*this.t/10.0f)
				{
					LoadBar[i].GetComponent<Renderer>().enabled = true;
				}
				else{
					LoadBar[i].GetComponent<Renderer>().enabled = false;
				}
			}
			if (this.t > 10.0f) {
				Application.LoadLevel (1);
			}
		}
	}
	

}
