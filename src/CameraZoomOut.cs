using UnityEngine;

public class CameraZoomOut : MonoBehaviour {

	public Limb[] limbs;
	private Camera cam;
	// Use this for initialization
	void Start () {
		cam = gameObject.GetComponent<Camera> ();
	}
	
	// Update is called once per frame
	void Update () {
		float totalsize = 0;
		foreach (Limb limb in limbs) {
			totalsize += limb.numberBones;
		}
		// Each ten bones add one unit of size, so 20 bones in total give an orthographic size of
		// 3.
		cam.orthographicSize = 1 + totalsize / 10;
	}
}
