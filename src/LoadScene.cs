using UnityEngine;

public class LoadScene : MonoBehaviour {
	//new scene to load
	public int whichScene;
	
	/// <summary>
	/// Loads on Start, so this scene passes straight on to build index whichScene.
	/// </summary>
	void Start () {
		Application.LoadLevel(whichScene);
	}
}
