using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	
	static T instance;
	
	// the loaded scene's T; a destroyed one (from a scene before) equals null and is looked up again
	public static T Instance {
		get {
			if(instance == null){
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
