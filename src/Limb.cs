/*
 * Holds a limb's bone count and the flags that Skeleton reads to grow the limb or switch its
 * colliders. Touching a layer-8 object asks for a new bone.
 */
using UnityEngine;

public class Limb : MonoBehaviour {

	public float numberBones;
	public bool needsNewBone;
	public bool turnOffColliders;
	public bool collidersOff;
	public Vector2 initialHingleLoc;
	void OnTriggerEnter2D(Collider2D collide) {
		if (collide.gameObject.layer == 8) {
			needsNewBone = true;
			collide.GetComponent<FlyingBone>().toDestroy = true;
		}
	}

	public void AddedBone() {
		needsNewBone = false;
		numberBones++;
	}

}
