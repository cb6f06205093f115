/*
 * Drifts a bone sideways at a set speed while swinging it back and forth about the z axis.
 */
using UnityEngine;

public class FlyingBone : MonoBehaviour {

	public float velocity = 1;
	public bool toDestroy;
	// Update is called once per frame
	void Update () {
		float angle = Mathf.Cos (Time.time) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);

		Vector2 pos = transform.position;
		pos.x += velocity * Time.deltaTime;
		// Past x = ±20 the bone is only flagged; FlyingBoneManager removes it.
		if (pos.x > 20 || pos.x < -20) {
			toDestroy = true;
		} else {
			transform.position = pos;
		}
	}
}
