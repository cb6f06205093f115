/*
 * Each limb is a chain of bodies, with each HingeJoint2D's connectedBody being the next link.
 * Start matches this object's hinges to the four limbs by the connected body's name. Update
 * answers each Limb's flags by splicing in new bones, and for the feet it flips collider layers
 * along the chain. RATTLE, called by Timer, sets rattle on every hinged link of all four chains.
 */
using UnityEngine;

public class Skeleton : MonoBehaviour {
	public GameObject hingebone;
	public GameObject distbone;
	public Limb leftHand;
	private HingeJoint2D leftHHinge;
	public Limb rightHand;
	private HingeJoint2D rightHHinge;
	public Limb leftFoot;
	private HingeJoint2D leftFHinge;
	public Limb rightFoot;
	private HingeJoint2D rightFHinge;
	// Use this for initialization
	void Start () {
		HingeJoint2D[] hinges = gameObject.GetComponents<HingeJoint2D> ();
		foreach (HingeJoint2D hinge in hinges) {
			// A hinge whose connected body's name matches no limb is left unassigned.
			if (hinge.connectedBody.gameObject.name == leftHand.gameObject.name) {
				leftHHinge = hinge;
			} else if (hinge.connectedBody.gameObject.name == rightHand.gameObject.name) {
				rightHHinge = hinge;
			} else if (hinge.connectedBody.gameObject.name == leftFoot.gameObject.name) {
				leftFHinge = hinge;
			} else if (hinge.connectedBody.gameObject.name == rightFoot.gameObject.name) {
				rightFHinge = hinge;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (leftHand.needsNewBone) {
			AddNewBone(leftHand, leftHHinge, hingebone);
		}
		if (rightHand.needsNewBone) {
			AddNewBone(rightHand, rightHHinge, hingebone);
		}
		if (leftFoot.needsNewBone) {
			AddNewBone(leftFoot, leftFHinge, distbone);
		}
		// Collider toggling is done only for the feet.
		ToggleLimbColliders (leftFoot, leftFHinge);
		if (rightFoot.needsNewBone) {
			AddNewBone(rightFoot, rightFHinge, distbone);
		}
		ToggleLimbColliders (rightFoot, rightFHinge);
	}

	private void ToggleLimbColliders(Limb limb, HingeJoint2D joint) {
		// This acts only when the requested state and the current state differ, so the walk runs
		// once per change.
		if ((limb.turnOffColliders == true && limb.collidersOff == false) || (limb.turnOffColliders == false && limb.collidersOff == true)) {
			GameObject curobject = joint.connectedBody.gameObject;
			// Walks outward, swapping layers 10 and 11 on each link that has a hinge, and stops at
			// the first link without one.
			while (curobject.GetComponent<HingeJoint2D>() != null) {
				if (curobject.gameObject.layer == 10) {
					curobject.gameObject.layer = 11;
				} else {
					curobject.gameObject.layer = 10;
				}
				curobject = curobject.GetComponent<HingeJoint2D>().connectedBody.gameObject;
				print (curobject);
				if (curobject == null) {
					break;
				}
			}
			limb.collidersOff = !limb.collidersOff;
		}
	}

	/// <summary>
	/// Inserts a new bone between this object's hinge and its old connected body. The new bone is
	/// placed 0.28 left of this object and becomes the hinge's body, and its own hinge takes over
	/// the old body.
	/// </summary>
	private void AddNewBone(Limb limb, HingeJoint2D hinge, GameObject bone) {
		limb.AddedBone ();
		Vector3 offsetvec = new Vector3 (0.28f, 0);
		GameObject gobj = Instantiate (bone, hinge.gameObject.transform.position - offsetvec, Quaternion.identity);
		Rigidbody2D originalConnectedBody = hinge.connectedBody;
		hinge.connectedBody = gobj.GetComponent<Rigidbody2D> ();
		Vector2 anchor = hinge.connectedAnchor;
		// Shifts the anchor by half the old sprite's width minus half the new one; equal widths
		// leave it unchanged.
		anchor.x += originalConnectedBody.GetComponent<SpriteRenderer> () .bounds.size.x / 2;
		anchor.x -= gobj.gameObject.GetComponent<SpriteRenderer> ().bounds.size.x / 2;
		hinge.connectedAnchor = anchor;
		HingeJoint2D newhinge = gobj.GetComponent<HingeJoint2D> ();
		newhinge.connectedBody = originalConnectedBody;
		Vector2 newAnchor = newhinge.connectedAnchor;
		newAnchor.x -= originalConnectedBody.gameObject.GetComponent<SpriteRenderer> ().bounds.size.x / 2;
		newhinge.connectedAnchor = newAnchor;

	}
	public void RATTLE() {
		RATTLELIMB (rightFHinge);
		RATTLELIMB (rightHHinge);
		RATTLELIMB (leftFHinge);
		RATTLELIMB (leftHHinge);
	}
	private void RATTLELIMB(HingeJoint2D joint) {
		GameObject curobject = joint.connectedBody.gameObject;
		HingeJoint2D hinge = curobject.GetComponent<HingeJoint2D> ();
		while (hinge != null) {
			curobject.GetComponent<RATTLE>().rattle = true;
			curobject = curobject.GetComponent<HingeJoint2D> ().connectedBody.gameObject;
			if (curobject == null) {
				break;
			}
			hinge = curobject.GetComponent<HingeJoint2D>();
		}
	}
}
