// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform as plain C# objects in the scene list that Player.cs steps.
// It is not the engine; it holds only what the game's scripts and the start use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// False for null and for an object destroyed at the end of an earlier frame.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		/// <summary>
		/// Copies a GameObject with copies of its components into the scene, named as Unity names
		/// clones. The copies are started on the next frame.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component component in source.components)
			{
				if (!(component is Transform))
				{
					Component clone = (Component)component.MemberwiseClone();
					clone.gameObject = copy;
					clone.started = false;
					copy.components.Add(clone);
				}
			}
			return copy;
		}

		/// <summary>
		/// Removes the object, with its children, at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject)
			{
				Player.pending_destroy.Add((GameObject)obj);
			}
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		/// <summary>
		/// A new GameObject stands in the scene, as in Unity.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Player.scene.Add(this);
		}

		public AudioSource audio
		{
			get { return (AudioSource)GetComponent(typeof(AudioSource)); }
		}

		public Rigidbody rigidbody
		{
			get { return (Rigidbody)GetComponent(typeof(Rigidbody)); }
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
			{
				if (type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name)
		{
			return Player.scene.Find(g => g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Player.scene.FindAll(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public AudioSource audio
		{
			get { return gameObject.audio; }
		}

		public Rigidbody rigidbody
		{
			get { return gameObject.rigidbody; }
		}

		public Camera camera
		{
			get { return (Camera)gameObject.GetComponent(typeof(Camera)); }
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>
	/// World position and rotation of an object. A parent only groups children for Find and
	/// Destroy; children do not follow their parent.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		private Transform parent_transform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 right
		{
			get { return rotation * new Vector3(1, 0, 0); }
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0, 0, 1); }
		}

		public Transform parent
		{
			get { return parent_transform; }
			set
			{
				if (parent_transform != null)
				{
					parent_transform.children.Remove(this);
				}
				parent_transform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public Transform Find(string name)
		{
			return children.Find(t => t.gameObject.name == name);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		/// <summary>
		/// Turns forward towards the point with world up kept up: pitch from the height, yaw
		/// about Y.
		/// </summary>
		public void LookAt(Vector3 point)
		{
			Vector3 way = point - position;
			if (way.magnitude > 0f)
			{
				way = way / way.magnitude;
				rotation = Quaternion.Euler(-MathF.Asin(way.y) * Mathf.Rad2Deg, MathF.Atan2(way.x, way.z) * Mathf.Rad2Deg, 0f);
			}
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.axis_angle(axis, angle);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}
}
