using UnityEngine;

public class FlyingBone : MonoBehaviour {

	public float velocity = 1;
	public bool toDestroy;
	// Update is called once per frame
	void Update () {
		float wheel = Mathf.Cos (Time.time) * 180 / Mathf.PI;
		Vector3 vectorTormake = new Vector3 (0, 0, 1);
		Quaternion rotateBywheel = Quaternion.AngleAxis (wheel, vectorTormake);
		transform.rotation = rotateBywheel;

		Vector2 pos = transform.position;
		pos.x += velocity * Time.deltaTime;
		if (pos.x > 20 || pos.x < -20) {
			toDestroy = true;
		} else {
			transform.position = pos;
		}
	}
}
