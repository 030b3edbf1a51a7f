/*
 * Reloads scene 1 while the left mouse button is held, or when Enter, keypad Enter or Space is
 * released.
 */
using UnityEngine;

public class ClickToRestart : MonoBehaviour {

	void Update () {
		if(Input.GetMouseButton(0) ||
		   Input.GetKeyUp(KeyCode.KeypadEnter) ||
		   Input.GetKeyUp(KeyCode.Return) ||
		   Input.GetKeyUp(KeyCode.Space)){
			Debug.LogError("Retrying...");
			Application.LoadLevel(1);
		}
	}

}
