// Stand-in for the Unity engine's built-in components and assets: Rigidbody, Collision, Camera,
// AudioSource, AudioClip, AudioListener, Texture, Texture2D and Material. Nothing is rendered or
// heard: a played sound prints its clip's name.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool freezeRotation;
		public Vector3 velocity;

		public void AddForce(Vector3 force)
		{
			velocity += force * 0.02f / mass;
		}
	}

	public class Collision
	{
		public GameObject gameObject;

		public Collision(GameObject other)
		{
			gameObject = other;
		}
	}

	/// <summary>
	/// A perspective camera with a vertical field of view of 60 degrees and the screen's aspect.
	/// </summary>
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Player.scene)
				{
					Camera camera = (Camera)g.GetComponent(typeof(Camera));
					if (camera != null)
					{
						return camera;
					}
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0));
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			float half_height = MathF.Tan(30f * Mathf.Deg2Rad);
			float half_width = half_height * Screen.width / Screen.height;
			Vector3 way = new Vector3((2f * position.x - 1f) * half_width, (2f * position.y - 1f) * half_height, 1f);
			return new Ray(transform.position, transform.rotation * way);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			PlayOneShot(clip);
		}

		/// <summary>
		/// Prints sound: NAME unless the listener's volume is 0.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
			if (AudioListener.volume > 0f)
			{
				Console.WriteLine("sound: " + clip.name);
			}
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
	}
}
