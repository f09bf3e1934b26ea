// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUISkin, GUIStyle): nothing is drawn;
// each call of the frame is written to a draw list the start can print, and the frame's click goes
// to the first Button whose rect holds both the press point and the release point.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum TextAnchor
	{
		MiddleLeft,
		MiddleCenter
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment = TextAnchor.MiddleCenter;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle box = new GUIStyle();
	}

	public static class GUI
	{
		public static int depth;

		/// <summary>
		/// This frame's calls, one line each: kind, rect, then the text or the texture's name.
		/// </summary>
		public static List<string> draw_list = new List<string>();

		internal static bool click;
		internal static Vector2 click_point;
		internal static Vector2 press_point;
		private static GUISkin current_skin;

		/// <summary>
		/// A default skin until a script sets one.
		/// </summary>
		public static GUISkin skin
		{
			get
			{
				if (current_skin == null)
				{
					current_skin = new GUISkin();
				}
				return current_skin;
			}
			set { current_skin = value; }
		}

		public static void Label(Rect position, string text)
		{
			draw("Label", position, text);
		}

		public static void Box(Rect position, string text)
		{
			draw("Box", position, text);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			draw("DrawTexture", position, image.name);
		}

		public static bool Button(Rect position, string text)
		{
			draw("Button", position, text);
			return take_click(position);
		}

		public static bool Button(Rect position, Texture image)
		{
			draw("Button", position, image.name);
			return take_click(position);
		}

		private static bool take_click(Rect position)
		{
			if (click && position.Contains(press_point) && position.Contains(click_point))
			{
				click = false;
				return true;
			}
			return false;
		}

		private static void draw(string kind, Rect position, string content)
		{
			draw_list.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1},{2},{3},{4} {5}", kind, position.x, position.y, position.width, position.height, content.Replace("\n", "\\n")));
		}
	}
}
