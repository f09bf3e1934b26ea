// Stand-in for the Unity player: the scene list, the frame loop that sends the scripts' messages
// (found by reflection), the small physics, deferred Destroy and scene loading through the builder
// the start registers; with Application, Time, Screen, Input, PlayerPrefs, RenderSettings and
// Debug. It is not the engine: nothing is rendered, one frame is 0.02 s of unscaled time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>
		/// Builds the scene of the given name; Application.LoadLevel calls it at the end of the frame.
		/// </summary>
		public static Action<string> scene_builder;

		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<GameObject> pending_destroy = new List<GameObject>();
		internal static string pending_level;

		private static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
		private static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// A prefab or asset object: it stands outside the scene, so Find, the tag search, the
		/// frame loop and collisions do not see it.
		/// </summary>
		public static GameObject prefab(string name)
		{
			GameObject placeholder = new GameObject(name);
			scene.Remove(placeholder);
			return placeholder;
		}

		/// <summary>
		/// One frame: time, Start for new components, physics, Update, LateUpdate, OnGUI, then the
		/// pending destroys and the pending scene load.
		/// </summary>
		public static void step()
		{
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.begin_frame();
			foreach (Component component in components())
			{
				if (!component.started)
				{
					component.started = true;
					send(component, "Start");
				}
			}
			simulate();
			foreach (string message in new string[] { "Update", "LateUpdate", "OnGUI" })
			{
				if (message == "OnGUI")
				{
					GUI.draw_list.Clear();
				}
				foreach (Component component in components())
				{
					if (component.started)
					{
						send(component, message);
					}
				}
			}
			end_frame();
		}

		private static List<Component> components()
		{
			return scene.SelectMany(g => g.components).ToList();
		}

		private static void send(GameObject target, string message, params object[] args)
		{
			foreach (Component component in target.components.ToArray())
			{
				send(component, message, args);
			}
		}

		private static void send(Component component, string message, params object[] args)
		{
			(Type, string) key = (component.GetType(), message);
			MethodInfo method;
			if (!messages.TryGetValue(key, out method))
			{
				method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages[key] = method;
			}
			// As in the engine, a script's exception is logged and the frame goes on.
			try
			{
				if (method != null)
				{
					method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}

		/// <summary>
		/// Bodies move by velocity; a moving body that first comes within 1 unit of another scene
		/// object sends OnCollisionEnter to both.
		/// </summary>
		private static void simulate()
		{
			foreach (Component component in components())
			{
				Rigidbody body = component as Rigidbody;
				if (body == null || body.velocity == Vector3.zero)
				{
					continue;
				}
				GameObject mover = body.gameObject;
				mover.transform.position += body.velocity * Time.deltaTime;
				foreach (GameObject other in scene.ToArray())
				{
					if (other == mover)
					{
						continue;
					}
					if (Vector3.Distance(mover.transform.position, other.transform.position) > 1f)
					{
						touching.Remove((mover, other));
						touching.Remove((other, mover));
					}
					else if (!touching.Contains((other, mover)) && touching.Add((mover, other)))
					{
						send(mover, "OnCollisionEnter", new Collision(other));
						send(other, "OnCollisionEnter", new Collision(mover));
					}
				}
			}
		}

		private static void end_frame()
		{
			List<GameObject> gone = pending_level != null ? scene.ToList() : pending_destroy.ToList();
			pending_destroy.Clear();
			foreach (GameObject g in gone)
			{
				remove(g);
			}
			if (pending_level != null)
			{
				string level = pending_level;
				pending_level = null;
				touching.Clear();
				scene_builder(level);
				foreach (Component component in components())
				{
					send(component, "OnEnable");
				}
			}
		}

		private static void remove(GameObject g)
		{
			if (!scene.Remove(g))
			{
				return;
			}
			foreach (Transform child in g.transform.children.ToArray())
			{
				remove(child.gameObject);
			}
			foreach (Component component in g.components)
			{
				send(component, "OnDisable");
				send(component, "OnDestroy");
				component.destroyed = true;
			}
			g.destroyed = true;
			g.transform.parent = null;
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android
	}

	public enum SystemLanguage
	{
		English,
		Spanish
	}

	public static class Application
	{
		/// <summary>
		/// LinuxPlayer unless the start sets Android.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool quit_requested;

		/// <summary>
		/// Spanish where LANG or LC_ALL starts with es, else English.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				foreach (string variable in new string[] { "LC_ALL", "LANG" })
				{
					if ((Environment.GetEnvironmentVariable(variable) ?? string.Empty).StartsWith("es"))
					{
						return SystemLanguage.Spanish;
					}
				}
				return SystemLanguage.English;
			}
		}

		public static void LoadLevel(string name)
		{
			Player.pending_level = name;
		}

		public static void Quit()
		{
			quit_requested = true;
		}

		/// <summary>
		/// No browser here: prints what it was asked to open.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("open url: " + url);
		}

		/// <summary>
		/// No renderer here: prints the screenshot it was asked for.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			Console.WriteLine("screenshot: " + filename + " at " + superSize + "x");
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}
	}

	public enum KeyCode
	{
		A,
		D,
		S,
		W,
		Keypad1,
		Keypad2,
		Keypad3,
		Keypad4
	}

	/// <summary>
	/// Mouse and keys as the start sets them before each frame; mousePosition has its origin at the
	/// bottom left.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouse_held;
		public static HashSet<KeyCode> keys_down = new HashSet<KeyCode>();

		private static Vector3 last_position;
		private static Vector3 motion;
		private static bool was_held;

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouse_held;
		}

		/// <summary>
		/// Mouse movement since the last frame in pixels, times 0.1.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X")
			{
				return motion.x * 0.1f;
			}
			return axisName == "Mouse Y" ? motion.y * 0.1f : 0f;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys_down.Contains(key);
		}

		public static bool GetKey(KeyCode key)
		{
			return keys_down.Contains(key);
		}

		/// <summary>
		/// A release of the held button is the frame's click for the GUI, at its top-left point; the
		/// press's point is kept from the frame the button went down.
		/// </summary>
		internal static void begin_frame()
		{
			motion = mousePosition - last_position;
			last_position = mousePosition;
			GUI.click = was_held && !mouse_held;
			GUI.click_point = new Vector2(mousePosition.x, Screen.height - mousePosition.y);
			if (mouse_held && !was_held)
			{
				GUI.press_point = GUI.click_point;
			}
			was_held = mouse_held;
		}
	}

	/// <summary>
	/// Kept in PlayerPrefs.txt in the working directory, one key=value a line, written on each change.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string file = "PlayerPrefs.txt";
		private static Dictionary<string, string> prefs;

		private static Dictionary<string, string> load()
		{
			if (prefs == null)
			{
				prefs = new Dictionary<string, string>();
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						int equals = line.IndexOf('=');
						if (equals > 0)
						{
							prefs[line.Substring(0, equals)] = line.Substring(equals + 1);
						}
					}
				}
			}
			return prefs;
		}

		private static void save()
		{
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static string GetString(string key)
		{
			string value;
			return load().TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			load()[key] = value;
			save();
		}

		public static void DeleteKey(string key)
		{
			load().Remove(key);
			save();
		}

		public static void DeleteAll()
		{
			load().Clear();
			save();
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
		public static Material skybox;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
