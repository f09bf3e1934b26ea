using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

// The host's part of the engine: builds every levelN scene with its objects and inspector values,
// loads level0 as the first scene, then plays the commands read from standard input, one a line:
// wait S, click X Y, drag X1 Y1 X2 Y2, key NAME, look, where NAME. GUI points have their origin at
// the top left of the 1280 x 720 screen.
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "Android")
		{
			Application.platform = RuntimePlatform.Android;
		}
		Player.scene_builder = build_scene;
		Application.LoadLevel("level0");
		frame();

		string line;
		while (!Application.quit_requested && (line = Console.ReadLine()) != null)
		{
			run(line.Trim());
		}
	}

	private static void run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return;
		}
		switch (words[0])
		{
			case "wait":
				for (int i = (int)Math.Round(number(words[1]) / 0.02f); i > 0; i--)
				{
					frame();
				}
				break;
			case "click":
				point_at(number(words[1]), number(words[2]));
				Input.mouse_held = true;
				frame();
				Input.mouse_held = false;
				frame();
				break;
			case "drag":
				float x1 = number(words[1]);
				float y1 = number(words[2]);
				point_at(x1, y1);
				Input.mouse_held = true;
				frame();
				for (int i = 1; i <= 10; i++)
				{
					point_at(x1 + (number(words[3]) - x1) * i / 10, y1 + (number(words[4]) - y1) * i / 10);
					frame();
				}
				Input.mouse_held = false;
				frame();
				break;
			case "key":
				Input.keys_down.Add(Enum.Parse<KeyCode>(words[1]));
				frame();
				Input.keys_down.Clear();
				break;
			case "look":
				foreach (string call in GUI.draw_list)
				{
					Console.WriteLine(call);
				}
				break;
			case "where":
				GameObject found = GameObject.Find(line.Substring("where".Length).Trim());
				Console.WriteLine(found == null ? "none" : string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1:0.00} {2:0.00}", found.transform.position.x + 0f, found.transform.position.y + 0f, found.transform.position.z + 0f));
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	private static float number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	private static void point_at(float x, float y)
	{
		Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
	}

	private static void frame()
	{
		if (!Application.quit_requested)
		{
			Player.step();
		}
	}

	/// <summary>
	/// The scene named levelN: 0 is the menu, -1 the ending, 1 and up the playable levels, which
	/// add two robots, crosshairs, a comet, a moving platform and the stars.
	/// </summary>
	private static void build_scene(string scene)
	{
		int level = int.Parse(scene.Substring("level".Length), CultureInfo.InvariantCulture);

		GameObject core = new GameObject("GameCoreObject");
		fill(core.AddComponent<GameCore>());
		core.AddComponent<AudioSource>();
		core.AddComponent<HUDFPS>();

		GameObject main_camera = place("Main Camera", 0, 0, -10);
		main_camera.AddComponent<Camera>();
		CameraMotion motion = main_camera.AddComponent<CameraMotion>();
		main_camera.AddComponent<AudioSource>();
		motion.projectilePrefab = Player.prefab("Shoot");
		motion.projectilePrefab.AddComponent<Rigidbody>().mass = 0.1f;
		Box box = motion.projectilePrefab.AddComponent<Box>();
		box.robotExplosion = Player.prefab("Explosion");
		fill(box);
		fill(motion);

		GameObject chase = place("Chase", 0, 0, 0);
		place("EasyJoystick", 0, 0, 0).AddComponent<EasyJoystick>();
		place("Pivot01", 20, 5, 20);
		place("Pivot02", -20, 5, 20);
		place("Pivot03", -20, 5, -20);
		place("Pivot04", 20, 5, -20);
		place("Universe", 0, 0, 40);

		if (level >= 1)
		{
			place("Robot01", 3, 0, 10).tag = "Robot";
			place("Robot02", -3, 0, 10).tag = "Robot";
			GameObject crosshairs = place("Crosshairs", 3, 0, 10);
			crosshairs.AddComponent<Crosshairs>();
			place("Crosshair01", 3, 0, 10).transform.parent = crosshairs.transform;
			place("Crosshair02", 3, 0, 10).transform.parent = crosshairs.transform;
			Comet comet = place("Comet", 10, 10, 0).AddComponent<Comet>();
			comet.pivot = chase;
			comet.speed = 30;
			place("Platform", 20, 5, 20).AddComponent<PlatformMotion1>().path = "Pivot01,Pivot02";
			place("Stars", 0, 0, 0).AddComponent<FollowCamera>();
		}
	}

	private static GameObject place(string name, float x, float y, float z)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Gives every empty texture, clip, material, skin and prefab field a blank placeholder named
	/// after the field, as the scene's inspector values would.
	/// </summary>
	private static void fill(Component component)
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type type = field.FieldType;
			if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && field.GetValue(component) == null)
			{
				UnityEngine.Object placeholder = type == typeof(GameObject) ? Player.prefab(field.Name) : (UnityEngine.Object)Activator.CreateInstance(type);
				placeholder.name = field.Name;
				field.SetValue(component, placeholder);
			}
		}
	}
}
