/*
 * Pushes a hand with a physics force from two input axes, and does nothing while the 'off' axis is
 * held.
 */
using UnityEngine;

public class HandMovement : MonoBehaviour {

	public string horz = "Horizontal";
	public string vert = "Vertical";
	public string off = "Fire1";

	private Limb limb;
	private Vector2 initPosition;
	// Use this for initialization
	void Start () {
		limb = gameObject.GetComponent<Limb> ();
		initPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetAxis (off) > 0) {
			return;
		}
		float x = Input.GetAxis (horz);
		float y = Input.GetAxis (vert);
		Vector2 pos = transform.position;
		Vector2 initpossub = initPosition - pos;
		float dist = initpossub.magnitude;
		// This uses the same reach rule as FootControl. The force grows with ln(numberBones + 1),
		// e.g. about 13.9 per unit of input for 3 bones.
		if (dist < limb.numberBones * 0.56 || Vector2.Dot (initpossub, new Vector2 (x, y)) > 0) {
			gameObject.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (x * 10 * Mathf.Log (limb.numberBones + 1), y * 10 * Mathf.Log (limb.numberBones + 1)));
		}
	}
}
