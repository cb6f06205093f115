using UnityEngine;

public class FlyingBone : MonoBehaviour {

	public float velocity = 1;
	public bool toDestroy;
	// Update is called once per frame
	void Update () {
		float angle = Mathf.Cos (Time.time) * 180 / Mathf.PI;
		transform.rotation = Quaternion.AngleAxis (angle, new Vector3 (0, 0, 1));

		Vector2 pos = transform.position;
		pos.x += velocity * Time.deltaTime;
		if (pos.x > 20 || pos.x < -20) {
			toDestroy = true;
		} else {
			transform.position = pos;
		}
	}
}
