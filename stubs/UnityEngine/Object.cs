// Stand-in for the Unity engine: objects, components and the scene hierarchy (no renderer).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool bDestroyed;
		
		// a destroyed object equals null, as in Unity
		public static bool operator==(Object lhs, Object rhs){
			bool bLhsNull = (object)lhs == null || lhs.bDestroyed;
			bool bRhsNull = (object)rhs == null || rhs.bDestroyed;
			
			if(bLhsNull || bRhsNull){
				return bLhsNull && bRhsNull;
			}
			return ReferenceEquals(lhs, rhs);
		}
		
		public static bool operator!=(Object lhs, Object rhs){
			return !(lhs == rhs);
		}
		
		public override bool Equals(object obj){
			return base.Equals(obj);
		}
		
		public override int GetHashCode(){
			return base.GetHashCode();
		}
		
		public static GameObject Instantiate(GameObject original){
			return original.Copy(null);
		}
		
		public static T FindObjectOfType<T>() where T : Component {
			foreach(GameObject go in Engine.scene){
				T found = go.GetComponent<T>();
				
				if(found != null && go.activeInHierarchy){
					return found;
				}
			}
			return null;
		}
		
		internal Object CopyFields(){
			return (Object)MemberwiseClone();
		}
	}
	
	public class GameObject : Object {
		public Transform transform = new Transform();
		internal List<Component> components = new List<Component>();
		bool bActiveSelf = true;
		
		public GameObject(string setName){
			name = setName;
			transform.gameObject = this;
			Engine.scene.Add(this);
		}
		
		public bool activeSelf { get { return bActiveSelf; } }
		
		public bool activeInHierarchy {
			get { return bActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		
		public void SetActive(bool bActive){
			bActiveSelf = bActive;
		}
		
		/// <summary>
		/// No Awake runs here, unlike Unity, which calls Awake when the component is added.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T comp = new T();
			comp.gameObject = this;
			components.Add(comp);
			return comp;
		}
		
		/// <summary>
		/// A Transform is never found here, since it is kept outside components, unlike Unity.
		/// </summary>
		public T GetComponent<T>() where T : Component {
			foreach(Component comp in components){
				if(comp is T){
					return (T)comp;
				}
			}
			return null;
		}
		
		// the active components of this object and its children
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			collectActive(found);
			return found.ToArray();
		}
		
		void collectActive<T>(List<T> found) where T : Component {
			if(!activeInHierarchy){
				return;
			}
			foreach(Component comp in components){
				if(comp is T){
					found.Add((T)comp);
				}
			}
			foreach(Transform child in transform.children){
				child.gameObject.collectActive(found);
			}
		}
		
		// a copy of this object, its components' field values and its children
		internal GameObject Copy(Transform parent){
			GameObject copy = new GameObject(name);
			copy.bActiveSelf = bActiveSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			
			foreach(Component comp in components){
				Component compCopy = (Component)comp.CopyFields();
				compCopy.gameObject = copy;
				copy.components.Add(compCopy);
			}
			foreach(Transform child in transform.children){
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}
	}
	
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		
		public Transform transform { get { return gameObject.transform; } }
	}
	
	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		
		public Vector3 localPosition;
		
		public Transform parent {
			get { return parentTransform; }
			// Keeps localPosition, unlike Unity, where setting parent keeps the world position
			// instead.
			set {
				if(parentTransform != null){
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if(value != null){
					value.children.Add(this);
				}
			}
		}
		
		public Vector3 position {
			// Ignores parent rotation and scale, which Unity applies.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
	}
	
	public class Behaviour : Component {
		public bool enabled = true;
	}
	
	public class MonoBehaviour : Behaviour {
		internal bool bStarted;
		
		// runs to the first yield now, then resumes once a frame
		public void StartCoroutine(IEnumerator routine){
			// Yielded values are ignored and the routine resumes every frame, unlike Unity, where
			// yielding WaitForSeconds delays it.
			if(routine.MoveNext()){
				Engine.coroutines.Add(routine);
			}
		}
	}
}
