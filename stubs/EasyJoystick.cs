// Stand-in for the EasyJoystick plug-in: an on-screen joystick read from the mouse. A press inside
// its circle raises TouchStart; moving while held raises MoveStart once, then Move every frame;
// the release raises MoveEnd and TouchUp. Tap and DoubleTap are only declared.
using UnityEngine;

public class MovingJoystick
{
	/// <summary>
	/// Offset of the pointer from the centre over the radius, at most length 1, y up.
	/// </summary>
	public Vector2 joystickAxis;
}

public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickHandler(MovingJoystick move);

	public static event JoystickHandler On_JoystickTouchStart;
	public static event JoystickHandler On_JoystickMoveStart;
	public static event JoystickHandler On_JoystickMove;
	public static event JoystickHandler On_JoystickMoveEnd;
	public static event JoystickHandler On_JoystickTouchUp;
#pragma warning disable 67
	public static event JoystickHandler On_JoystickTap;
	public static event JoystickHandler On_JoystickDoubleTap;
#pragma warning restore 67

	private bool held;
	private bool touched;
	private bool moved;
	private Vector3 touch_position;

	/// <summary>
	/// The circle's centre is 12% of the width from the left and 80% of the height from the top;
	/// its radius is 10% of the width.
	/// </summary>
	void Update()
	{
		bool pressed = Input.GetMouseButton(0) && !held;
		held = Input.GetMouseButton(0);
		float radius = Screen.width * 0.1f;
		Vector3 offset = (Input.mousePosition - new Vector3(Screen.width * 0.12f, Screen.height * 0.2f, 0f)) / radius;
		MovingJoystick move = new MovingJoystick();
		move.joystickAxis = offset.magnitude > 1f ? new Vector2(offset.x / offset.magnitude, offset.y / offset.magnitude) : new Vector2(offset.x, offset.y);

		if (pressed && offset.magnitude <= 1f)
		{
			touched = true;
			moved = false;
			touch_position = Input.mousePosition;
			raise(On_JoystickTouchStart, move);
		}
		else if (touched && held)
		{
			if (!moved && Input.mousePosition != touch_position)
			{
				moved = true;
				raise(On_JoystickMoveStart, move);
			}
			if (moved)
			{
				raise(On_JoystickMove, move);
			}
		}
		else if (touched)
		{
			touched = false;
			raise(On_JoystickMoveEnd, move);
			raise(On_JoystickTouchUp, move);
		}
	}

	private static void raise(JoystickHandler handler, MovingJoystick move)
	{
		if (handler != null)
		{
			handler(move);
		}
	}
}
