// Stand-in for the Unity engine: values, sprites, audio and UI text (no renderer, no sound).
using System;

namespace UnityEngine {

	public struct Vector3 {
		public float x;
		public float y;
		public float z;
		
		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		
		public Vector3(float setX, float setY, float setZ){x=setX;y=setY;z=setZ;}
		
		public static Vector3 operator+(Vector3 lhs, Vector3 rhs){
			return new Vector3(lhs.x + rhs.x, lhs.y + rhs.y, lhs.z + rhs.z);
		}
		public static Vector3 operator-(Vector3 lhs, Vector3 rhs){
			return new Vector3(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z);
		}
	}
	
	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;
		
		public Color(float setR, float setG, float setB){r=setR;g=setG;b=setB;a=1;}
	}
	
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header){}
	}
	
	public class Sprite : Object {
	}
	
	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color;
		public int sortingOrder;
	}
	
	public class AudioClip : Object {
	}
	
	// keeps and logs what it plays
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;
		
		/// <summary>
		/// Only sets isPlaying and logs the clip name; isPlaying stays true until Stop, while Unity
		/// clears it when a non-looping clip ends.
		/// </summary>
		public void Play(){
			isPlaying = true;
			Debug.Log("audio: playing '" + clip.name + "'");
		}
		
		public void Stop(){
			isPlaying = false;
		}
		
		public void PlayOneShot(AudioClip oneShot){
			Debug.Log("audio: one shot '" + oneShot.name + "'");
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}
}
