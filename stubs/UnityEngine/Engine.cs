// Stand-in for the Unity engine: the frame loop, scenes, input, log, files and random numbers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	// the host's side: what the Unity player does around the game's scripts
	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<IEnumerator> coroutines = new List<IEnumerator>();
		internal static int pendingScene = -1;
		static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		
		public static void RegisterScene(int buildIndex, Action build){
			scenes[buildIndex] = build;
		}
		
		// takes an object and its children out of the scene: a prefab takes no part in the frame loop
		public static GameObject Prefab(GameObject go){
			scene.Remove(go);
			foreach(Transform child in go.transform.children){
				Prefab(child.gameObject);
			}
			return go;
		}
		
		// one frame: Start, then Update, then the coroutines; a requested scene replaces this one at the end
		public static void Frame(params KeyCode[] keysUp){
			Input.keysUp = keysUp;
			
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach(GameObject go in scene){
				foreach(Component comp in go.components){
					if(comp is MonoBehaviour){
						behaviours.Add((MonoBehaviour)comp);
					}
				}
			}
			foreach(MonoBehaviour mb in behaviours){
				if(isRunning(mb) && !mb.bStarted){
					mb.bStarted = true;
					call(mb, "Start");
				}
			}
			foreach(MonoBehaviour mb in behaviours){
				if(isRunning(mb) && mb.bStarted){
					call(mb, "Update");
				}
			}
			foreach(IEnumerator routine in coroutines.ToArray()){
				if(!routine.MoveNext()){
					coroutines.Remove(routine);
				}
			}
			Input.keysUp = new KeyCode[0];
			
			if(pendingScene >= 0){
				loadScene();
			}
		}
		
		static bool isRunning(MonoBehaviour mb){
			return mb.enabled && mb.gameObject.activeInHierarchy;
		}
		
		static void call(MonoBehaviour mb, string methodName){
			MethodInfo method = mb.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			
			if(method != null){
				method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
		
		static void loadScene(){
			int buildIndex = pendingScene;
			pendingScene = -1;
			
			foreach(GameObject go in scene){
				go.bDestroyed = true;
				foreach(Component comp in go.components){
					comp.bDestroyed = true;
				}
			}
			scene.Clear();
			coroutines.Clear();
			
			scenes[buildIndex]();
		}
	}
	
	public static class Application {
		public static string streamingAssetsPath {
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}
		
		public static void LoadLevel(int buildIndex){
			Engine.pendingScene = buildIndex;
		}
	}
	
	public enum KeyCode {
		Return,
		KeypadEnter,
		Space,
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow,
		Mouse0,
	}
	
	public static class Input {
		internal static KeyCode[] keysUp = new KeyCode[0];
		
		public static bool GetKeyUp(KeyCode key){
			return Array.IndexOf(keysUp, key) >= 0;
		}
		
		public static bool GetMouseButton(int button){
			return GetKeyUp(KeyCode.Mouse0 + button);
		}
	}
	
	public static class Debug {
		public static void Log(object message){
			Console.WriteLine(message);
		}
		
		public static void LogError(object message){
			Console.WriteLine("Error: " + message);
		}
	}
	
	public static class Random {
		static System.Random rng = new System.Random();
		
		public static int Range(int min, int max){
			return rng.Next(min, max);
		}
	}
	
	// reads a local file at once; error is set when it can't
	public class WWW {
		public string text = "";
		public string error;
		
		public WWW(string url){
			try {
				text = File.ReadAllText(url);
			}
			catch(Exception e){
				error = e.Message;
			}
		}
	}
	
	public class Camera : Behaviour {
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
	}
}
