/*
 * Moves a foot directly from input while the 'on' axis is held. On press it zeroes gravity and
 * sets Limb.turnOffColliders, which Skeleton reads to switch the foot chain's collider layers. On
 * release it clears the flag and restores gravity.
 */
using UnityEngine;

public class FootControl : MonoBehaviour {

	public string horz = "Horizontal";
	public string vert = "Vertical";
	public string on = "Fire1";
	public bool moving;
	private Limb limb;
	private Vector2 initPosition;
	// Use this for initialization
	void Start () {
		limb = gameObject.GetComponent<Limb> ();
		initPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		float x = Input.GetAxis (horz);
		float y = Input.GetAxis (vert);
		bool b = Input.GetAxis (on) > 0;
		if (b && moving == true) {
			Vector2 pos = transform.position;
			Vector2 initpossub = initPosition - pos;
			float dist = initpossub.magnitude;
			// The foot may move freely within numberBones * 0.56 of its start point. Beyond that
			// it may move only when the input points back toward the start, shown by a positive
			// dot product. For example, 3 bones give a reach of 1.68.
			if (dist < limb.numberBones * 0.56 || Vector2.Dot(initpossub, new Vector2(x, y)) > 0) {
				pos.x += x * 0.1f;
				pos.y += y * 0.1f;
				transform.position = pos;
			}
		} else if (b && moving == false) {
			limb.turnOffColliders = true;
			moving = true;
			gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
			Vector2 pos = transform.position;
			Vector2 initpossub = initPosition - pos;
			float dist = initpossub.magnitude;
			if (dist < limb.numberBones * 0.56 || Vector2.Dot(initpossub, new Vector2(x, y)) > 0) {
				pos.x += x * 0.1f;
				pos.y += y * 0.1f;
				transform.position = pos;
			}
		} else if (!b && moving == true) {
			limb.turnOffColliders = false;
			moving = false;
			gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
		}
	}
}
