using System.Collections;

using UnityEngine;

public class CoroutineUtil {
	
	class Runner : MonoBehaviour {
	}
	
	static Runner runner;
	
	// runs the routine on a MonoBehaviour of the loaded scene
	public static void StartCoroutine(IEnumerator routine){
		if(runner == null){
			runner = new GameObject("CoroutineUtil").AddComponent<Runner>();
		}
		runner.StartCoroutine(routine);
	}
}
