/*
 * Once rattle is set, shakes the body with random forces that grow with the time since rattling
 * began. After a random whole 15 to 29 seconds it removes the body's hinge.
 */
using UnityEngine;

public class RATTLE : MonoBehaviour {

	public bool rattle = false;
	private float timesincerattle;
	private float timetobreak;
	// Use this for initialization
	void Start () {
		timetobreak = Random.Range (15, 30);
	}
	
	// Update is called once per frame
	void Update () {
		if (rattle == true) {
			timesincerattle += Time.deltaTime;
			gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-100, 100) * timesincerattle / 10, Random.Range(-100, 100) * timesincerattle / 10));
		}
		if (timesincerattle > timetobreak) {
			Destroy (gameObject.GetComponent<HingeJoint2D> ());
		}
	}
}
