// Stand-in for the Unity engine: a plain replacement for its objects and frame loop, so that the
// project's scripts run here. Only the members that the project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		
		public static Object FindObjectOfType(Type type){
			return FindObjectsOfType(type).FirstOrDefault();
		}
		
		// The array's element type is the asked type, so callers can cast it to that array.
		public static Object[] FindObjectsOfType(Type type){
			Component[] found = Engine.Active<Component>().Where(type.IsInstanceOfType).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}
		
		public static void Destroy(Object obj){
			Engine.objects.Remove(obj as GameObject);
		}
	}
	
	public class GameObject : Object {
		public bool active = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		
		public GameObject(string name, params Type[] types){
			this.name = name;
			transform = AddComponent<Transform>();
			foreach(Type type in types)
				AddComponent(type);
			Engine.objects.Add(this);
		}
		
		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}
		
		private Component AddComponent(Type type){
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		
		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}
		
		public void SetActiveRecursively(bool state){
			active = state;
			foreach(GameObject child in Engine.objects.Where(o => o.transform.parent == transform).ToList())
				child.SetActiveRecursively(state);
		}
		
		// Calls the method of that name, private ones too, on every script of this object.
		public void SendMessage(string methodName, object value){
			foreach(Component component in components.ToList())
				Engine.Call(component, methodName, value);
		}
	}
	
	public class Component : Object {
		public GameObject gameObject;
		
		public Transform transform{
			get{
				return gameObject.transform;
			}
		}
		
		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
		
		public void SendMessage(string methodName, SendMessageOptions options){
			gameObject.SendMessage(methodName, null);
		}
	}
	
	public class Transform : Component {
		public Vector3 position;
		public Transform parent;
	}
	
	public class Behaviour : Component {
		// 0 before Awake, 1 before Start, 2 once started.
		internal int stage;
	}
	
	public class MonoBehaviour : Behaviour {
	}
	
	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver
	}
	
	/// <summary>
	/// The engine's frame loop: the host loads a scene into an empty world and calls Frame.
	/// </summary>
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		
		internal static List<T> Active<T>(){
			return objects.Where(o => o.active).SelectMany(o => o.components).OfType<T>().ToList();
		}
		
		public static void Frame(float deltaTime){
			foreach(AudioSource source in Active<AudioSource>())
				source.Advance(deltaTime);
			
			Send("Awake", 0);
			Send("Start", 1);
			Send("Update", 2);
		}
		
		private static void Send(string message, int stage){
			foreach(Behaviour behaviour in Active<Behaviour>()){
				if(behaviour.stage != stage)
					continue;
				if(stage < 2)
					behaviour.stage++;
				Call(behaviour, message, null);
			}
		}
		
		internal static void Call(Component component, string methodName, object value){
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method != null)
				method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[]{value});
		}
	}
}
