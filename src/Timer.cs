/*
 * Counts down from starttime and shows the remaining whole seconds. After that it shows a prompt
 * and calls Skeleton.RATTLE on each frame the Rattle axis is positive.
 */
using UnityEngine;

public class Timer : MonoBehaviour {
	
	public float starttime = 60;
	public Skeleton skeleton;
	private float time;
	// Use this for initialization
	void Start () {
		time = starttime;
	}
	
	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;
		if (time < 0 && Input.GetAxis ("Rattle") > 0) {
			skeleton.RATTLE();
		}
	}
	void OnGUI() {
		if (time > 0) {
		GUI.TextArea (new Rect (10, 10, 100, 40), "COUNTDOWN\n" + ((int)time).ToString ());
		} else {
			GUI.TextArea (new Rect (10, 10, 200, 40), "PRESS THE A BUTTON OR 'E' TO RATTLE ME BONES");
		}
	}
}
