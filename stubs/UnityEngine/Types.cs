// Stand-in for the Unity engine's values, rendering, input and physics: plain replacements that let
// the project's scripts run here. Only the members that the project calls.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		
		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}
	}
	
	public struct Vector3 {
		public float x, y, z;
		
		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}
	
	public struct Color {
		public float r, g, b, a;
		
		public Color(float r, float g, float b, float a){
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}
	
	public class Material : Object {
		public Color color;
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();
		
		public void SetColor(string propertyName, Color color){
			colors[propertyName] = color;
		}
	}
	
	public class Renderer : Component {
		public Material material = new Material();
		public Material[] sharedMaterials;
	}
	
	public class TextMesh : Component {
		public string text;
	}
	
	// The clips it would play are art; it only keeps whether one was started.
	public class Animation : Behaviour {
		public bool isPlaying;
		
		public void Play(){
			isPlaying = true;
		}
	}
	
	public class HideInInspector : Attribute {
	}
	
	public enum RuntimePlatform {
		LinuxPlayer,
		IPhonePlayer,
		Android
	}
	
	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	}
	
	public static class Mathf {
		public static float Pow(float f, float p){
			return (float)Math.Pow(f, p);
		}
	}
	
	public static class Debug {
		public static void LogWarning(object message){
			Console.WriteLine(message);
		}
	}
	
	public enum TouchPhase {
		Began,
		Moved,
		Stationary
	}
	
	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}
	
	// The host sets what is held and touched.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static bool[] mouseButtons = new bool[3];
		
		public static bool GetMouseButton(int button){
			return mouseButtons[button];
		}
	}
	
	public struct Ray {
		public Vector3 origin;
	}
	
	public struct RaycastHit {
		public Collider collider;
	}
	
	public class Collider : Component {
	}
	
	public class Camera : Behaviour {
		public static Camera main{
			get{
				return FindObjectOfType(typeof(Camera)) as Camera;
			}
		}
		
		// The scene is seen face on, one screen unit to one world unit.
		public Ray ScreenPointToRay(Vector2 position){
			return new Ray{origin = new Vector3(position.x, position.y, 0)};
		}
	}
	
	public static class Physics {
		// Hits the active collider within half a unit of the ray's x,y.
		public static bool Raycast(Ray ray, out RaycastHit hit){
			foreach(Collider collider in Engine.Active<Collider>()){
				Vector3 position = collider.transform.position;
				if(Math.Abs(position.x - ray.origin.x) <= 0.5f && Math.Abs(position.y - ray.origin.y) <= 0.5f){
					hit = new RaycastHit{collider = collider};
					return true;
				}
			}
			hit = new RaycastHit();
			return false;
		}
	}
}
