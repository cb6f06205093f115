/*
 * Spawns flying bones at x = ±15 heading toward the centre, keeps them in a list, and destroys the
 * flagged ones. Each destruction raises bonesdestroyed, which makes later spawns more frequent,
 * higher and faster.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyingBoneManager : MonoBehaviour {

	private List<FlyingBone> bones;
	public FlyingBone bone;
	public float minheight = -1;
	public float maxheight = 10;
	public int maxbones = 15;
	public int bonesdestroyed;
	// Use this for initialization
	void Start () {
		bones = new List<FlyingBone> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (bones.Count < maxbones) {
			// The chance of a spawn each frame is (bonesdestroyed + 10) / 2000, e.g. 0.5% at the
			// start.
			if (Random.Range(0, 2000) < bonesdestroyed+10) {
				float xspawn = 0;
				if (Random.Range(0, 2) == 0) {
					xspawn = 15;
				} else {
					xspawn = -15;
				}
				// Integer division is used here: with bonesdestroyed = 30 the top spawn height is
				// min(10, 15 - 5) = 10, and the speed on the next line is 30 / 30 + 2 = 3.
				FlyingBone newBone = Instantiate (bone, new Vector2 (xspawn, (Random.Range(minheight, Mathf.Min(maxheight, Mathf.Max(bonesdestroyed/2 - 5, 0))))), Quaternion.identity);
				newBone.velocity = -Mathf.Sign(xspawn) * (bonesdestroyed/30 + 2);
				bones.Add(newBone);
			}
		}
		// Flagged bones are gathered first, because removing from the list while a foreach runs
		// over it would throw.
		List<FlyingBone> remove = new List<FlyingBone> ();
		foreach (FlyingBone b in bones) {
			if (b.toDestroy == true) {
				remove.Add (b);
			}
		}
		foreach (FlyingBone b in remove) {
			bones.Remove(b);
			Destroy (b.gameObject);
			bonesdestroyed++;
		}
	}
}
