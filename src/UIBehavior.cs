using UnityEngine;

public class UIBehavior : MonoBehaviour {
	public string quit = "Quit";
	public string reset = "Reset";
	// Update is called once per frame
	void Update () {
		if (Input.GetAxis (quit) > 0) {
			Application.Quit();
		}

		if (Input.GetAxis (reset) > 0) {
			// Reloads the scene named boneworld from scratch whenever the Reset axis is held.
			Application.LoadLevel("boneworld");
		}
	}
}
