/*
 * Maps the current level number to a fixed set of level parameters and writes them into shared
 * static state. prepare_current_level reads GameCore.current_level, so that value must be set
 * before the call. It picks one row of the switch and passes it to configure_level, which stores
 * the shot count, tip text, tip visibility and the two star values on GameCore and the camera
 * distance on CameraMotion. Tip text is localized through Localizer before it is stored, so
 * GameCore receives the string in the player's language. Nothing is returned; later readers see
 * whatever the most recent call wrote.
 */
using UnityEngine;

// Sets the number of shoots allowed, the tip, the target number of stars 
// and the camera distance for each level

public class LevelManager : MonoBehaviour {

	/// <summary>
	/// The Start and Update callbacks are empty; all the work is in the static methods, which
	/// callers can use without an instance in the scene.
	/// </summary>
	void Start () 
	{
	
	}

	void Update () 
	{
	
	}

	/// <summary>
	/// Passes straight to Localizer.t; the string must match a Localizer key exactly, newlines
	/// included, or it comes back unchanged in English.
	/// </summary>
	private static string _t(string text) 
	{
		return Localizer.t(text);
	}
	
	/// <summary>
	/// Every row from level 1 to 100, and the default row, keeps shoots greater than stars_3,
	/// stars_3 greater than stars_2, and stars_2 at least 1. Camera distances range from 10 to 40.
	/// A new row that follows the same pattern stays consistent with the rest of the table.
	/// </summary>
	public static void prepare_current_level() 
	{
		switch (GameCore.current_level) 
		{
			// First levels: tutorial

			case 0:
			// Level 0 writes nothing, so shots, tip, tip visibility, star values and camera
			// distance stay as they were before the call.
			break;			
			case 1:
				// Level 1 shows its tip and uses camera distance 10, the closest used anywhere in
				// the table; only level 7 shares it.
				configure_level(_t("Shoot (double tap)\nthe blue robot\nto destroy it"), true, 10, 9, 8, 10);
				break;
				
			case 2:
				configure_level(_t("Tap and drag to rotate\nthe view"), true, 10, 9, 8, 20);	
				break;
				
			case 3:
				// Level 3 passes a specific tip but show_tip false, so GameCore stores the
				// localized text while its visibility flag stays off.
				configure_level(_t("There's a robot\nbehind the wall!"), false, 10, 8, 7, 30);
				break;		
			
			case 4:
				configure_level(_t("Use the left motion controller\nto get a better angle"), true, 10, 7, 6, 30);
				break;		

			// Second part: Boxes
			case 5:
				// Level 5 cuts the budget to 8 shots while the star values fall to 4 and 3,
				// leaving four shots above stars_3 instead of the tutorial's one.
				configure_level(_t("Destroy the blue\nrobots"), false, 8, 4, 3, 35);
				break;		
			
			case 6:
				// Level 6 has only 4 shots, one above stars_3.
				configure_level(_t("Destroy the blue\nrobots"), false, 4, 3, 2, 20);
				break;		
			
			case 7:
				configure_level(_t("Use boxes to\ndestroy gray robots"), true, 5, 4, 3, 10);
				break;		
			
			case 8:
				configure_level(_t("Use the boxes to\ndestroy the robots"), true, 5, 4, 3, 30);
				break;		
			
			case 9:
				configure_level(_t("Use the box to\ndestroy the robot"), false, 5, 3, 2, 30);
				break;		
			
			case 10:
				configure_level(_t("Use the boxes to\ndestroy the robots"), false, 8, 4, 3, 20);	
				break;		
			
			// Lasers
			
			case 11:
				// Level 11 restores a 10-shot budget with star values 4 and 3, six shots above
				// stars_3.
				configure_level(_t("Destroy all robots"), false, 10, 4, 3, 30);	
				break;		
			
			case 12:
				configure_level(_t("Where is the\nhidden robot?"), false, 10, 8, 7, 30);
				break;		
			
			// Fire
			
			case 13:
				configure_level(_t("Fire can also\ndestroy robots"), true, 5, 4, 3, 20);
				break;		
			
			case 14:
				configure_level(_t("Destroy all robots"), false, 6, 3, 2, 20);		
				break;		
						
			case 15:
				configure_level(_t("Destroy the robot"), false, 12, 6, 5, 20);		
				break;	
			
			case 16:
				configure_level(_t("Destroy all robots"), false, 10, 6, 5, 25);	
				break;		
			
			case 17:
				// Level 17 has the largest budget in the table: 40 shots, with star values 20 and
				// 18.
				configure_level(_t("Destroy all robots"), false, 40, 20, 18, 25);	
				break;		
			
			// Destructible columns
			
			case 18:
				configure_level(_t("Destroy all robots"), false, 4, 3, 2, 25);	
				break;		
			
			case 19:
				configure_level(_t("Destroy all robots"), false, 12, 7, 6, 35);	
				break;		
			
			case 20:
				configure_level(_t("Some walls can be used\nto destroy robots"), true, 5, 4, 3, 25);		
				break;		
			
			case 21:
				configure_level(_t("Destroy all robots"), false, 6, 3, 2, 25);	
				break;		
			
			case 22:
				configure_level(_t("Destroy all robots"), false, 12, 5, 4, 25);	
				break;		
			
			case 23:
				configure_level(_t("Destroy all robots"), false, 11, 8, 7, 25);	
				break;		
			
			case 24:
				configure_level(_t("Destroy all robots"), false, 20, 13, 9, 25);	
				break;		
			
			case 25:
				configure_level(_t("Destroy all robots"), false, 20, 13, 11, 25);
				break;		
			
			case 26:
				configure_level(_t("Destroy all robots"), false, 20, 15, 13, 25);
				break;		
			
			case 27:
				// Level 27 has the fewest shots of any row: 3, with star values 2 and 1.
				configure_level(_t("Destroy all robots"), false, 3, 2, 1, 25);	
				break;		
			
			case 28:
				// From level 28 the camera distance rises to 40, the largest value used in the
				// table.
				configure_level(_t("Destroy all robots"), false, 20, 12, 10, 40);	
				break;		
			
			case 29:
				configure_level(_t("Destroy all robots"), false, 17, 10, 9, 40);	
				break;		
			
			// portals/teleporters
			
			case 30:
				configure_level(_t("Destroy all robots"), false, 10, 7, 6, 30);	
				break;		
			
			case 31:
				configure_level(_t("Destroy all robots"), false, 5, 3, 2, 30);	
				break;		
			
			case 32:
				configure_level(_t("Destroy all robots"), false, 10, 7, 6, 30);	
				break;		
			
			case 33:
				configure_level(_t("Destroy all robots"), false, 6, 3, 2, 30);	
				break;		
			
			case 34:
				configure_level(_t("Destroy all robots"), false, 5, 4, 3, 30);	
				break;		
			
			case 35:
				configure_level(_t("Destroy all robots"), false, 8, 4, 3, 30);	
				break;		
			
			case 36:
				configure_level(_t("Destroy all robots"), false, 4, 2, 1, 40);	
				break;		
			
			case 37:
				configure_level(_t("Destroy all robots"), false, 7, 4, 3, 40);	
				break;		
			
			case 38:
				configure_level(_t("Destroy all robots"), false, 12, 5, 4, 40);	
				break;		
			
			case 39:
				configure_level(_t("Destroy all robots"), false, 13, 7, 6, 40);	
				break;		
			
			// No-gravity boxes
			
			case 40:
				// Level 40 returns to tutorial-like numbers: 10 shots, star values 9 and 8,
				// distance 20.
				configure_level(_t("Destroy all robots"), false, 10, 9, 8, 20);	
				break;		
			
			case 41:
				configure_level(_t("You can break down\nsome columns..."), true, 5, 4, 3, 20);	
				break;		
			
			case 42:
				// Level 42 uses camera distance 15, the only value in the table between 10 and 20.
				configure_level(_t("Destroy all robots"), false, 5, 4, 3, 15);	
				break;		
			
			case 43:
				configure_level(_t("Destroy all robots"), false, 10, 5, 4, 25);	
				break;		
			
			case 44:
				// Level 44 gives 13 shots against star values of only 3 and 2, ten shots above
				// stars_3.
				configure_level(_t("Destroy all robots"), false, 13, 3, 2, 25);	
				break;		
			
			case 45:
				configure_level(_t("Destroy all robots"), false, 7, 3, 2, 25);	
				break;		
			
			case 46:
				configure_level(_t("Destroy all robots"), false, 15, 6, 5, 25);	
				break;		
			
			case 47:
				configure_level(_t("Destroy all robots"), false, 15, 7, 6, 40);	
				break;		
			
			case 48:
				configure_level(_t("Destroy all robots"), false, 8, 3, 2, 35);	
				break;		
			
			// Asteroids
			
			case 49:
				configure_level(_t("Destroy all robots"), false, 7, 5, 4, 35);	
				break;		
			
			case 50:
				configure_level(_t("Destroy all robots"), false, 16, 3, 2, 35);	
				break;		
			
			case 51:
				configure_level(_t("No-gravity boxes\nare not affected\nby gravity"), true, 5, 4, 3, 35);
				break;		
			
			case 52:
				configure_level(_t("Destroy all robots"), false, 12, 6, 5, 35);	
				break;		
			
			case 53:
				configure_level(_t("Destroy all robots"), false, 10, 6, 5, 35);	
				break;		
			
			case 54:
				// Levels 54 and 55 hold identical values. Each row calls configure_level on its
				// own, so editing one leaves the other unchanged.
				configure_level(_t("Destroy all robots"), false, 20, 4, 3, 35);	
				break;		
			
			case 55:
				configure_level(_t("Destroy all robots"), false, 20, 4, 3, 35);	
				break;		
			
			case 56:
				configure_level(_t("Destroy all robots"), false, 14, 7, 6, 35);	
				break;		
			
			case 57:
				configure_level(_t("Destroy all robots"), false, 14, 5, 4, 35);	
				break;		
			
			case 58:
				configure_level(_t("Destroy all robots"), false, 10, 8, 7, 35);	
				break;		
			
			case 59:
				configure_level(_t("Destroy all robots"), false, 10, 3, 2, 35);	
				break;		
			
			case 60:
				configure_level(_t("Destroy all robots"), false, 20, 6, 5, 35);	
				break;		
			
			// New missions with walls and boxes 
			case 61:
				// Level 61 shows its tip and grants 20 shots against star values 7 and 6.
				configure_level(_t("Teleporters can help\nyou... use them!"), true, 20, 7, 6, 35);	
				break;		
			
			case 62:
				configure_level(_t("Destroy all robots"), false, 4, 3, 2, 35);	
				break;		
			
			case 63:
				configure_level(_t("Destroy all robots"), false, 7, 4, 3, 35);	
				break;		
			
			case 64:
				configure_level(_t("Destroy all robots"), false, 12, 6, 5, 35);	
				break;		
			
			case 65:
				configure_level(_t("Destroy all robots"), false, 12, 6, 5, 35);	
				break;		
			
			case 66:
				configure_level(_t("Destroy all robots"), false, 12, 6, 5, 35);	
				break;		
			
			// Earth
			
			case 67:
				configure_level(_t("Destroy all robots"), false, 10, 7, 6, 35);	
				break;		
			
			case 68:
				configure_level(_t("Destroy all robots"), false, 8, 5, 4, 35);	
				break;		
			
			case 69:
				configure_level(_t("Destroy all robots"), false, 10, 8, 7, 35);	
				break;		
			
			case 70:
				configure_level(_t("Destroy all robots"), false, 10, 8, 7, 35);	
				break;		
			
			case 71:
				configure_level(_t("Destroy all robots"), false, 10, 8, 7, 35);	
				break;		
			
			// Yellow robots
			
			case 72:
				configure_level(_t("Destroy all robots"), false, 7, 3, 2, 35);	
				break;		
			
			case 73:
				configure_level(_t("Destroy all robots"), false, 10, 6, 5, 35);	
				break;		
			
			case 74:
				configure_level(_t("Destroy all robots"), false, 10, 7, 6, 35);	
				break;		
			
			case 75:
				configure_level(_t("Destroy all robots"), false, 10, 5, 4, 40);	
				break;		
			
			case 76:
				configure_level(_t("Destroy all robots"), false, 14, 7, 6, 40);	
				break;		
			
			case 77:
				configure_level(_t("Destroy all robots"), false, 14, 7, 6, 40);	
				break;		
			
			// Mixed missions
			
			case 78:
				configure_level(_t("Destroy all robots"), false, 10, 5, 4, 40);	
				break;		
			
			case 79:
				configure_level(_t("Destroy all robots"), false, 10, 5, 4, 40);	
				break;		
			
			case 80:
				configure_level(_t("Destroy all robots"), false, 10, 6, 5, 40);	
				break;		
			
			case 81:
				configure_level(_t("Destroy all robots"), false, 15, 7, 6, 40);	
				break;		
			
			case 82:
				configure_level(_t("Destroy all robots"), false, 15, 7, 6, 40);	
				break;		
			
			// Bonus mission "Robot island"

			case 83:
				// Level 83 sets stars_2 two below stars_3 (6 and 4). Rows 17, 25, 26 and 28 also
				// have a gap of two.
				configure_level(_t("Destroy all robots"), false, 10, 6, 4, 30);	
				break;		
			
			case 84:
				configure_level(_t("Destroy all robots"), false, 7, 3, 2, 30);	
				break;		
			
			case 85:
				configure_level(_t("Destroy all robots"), false, 10, 5, 4, 30);	
				break;		
			
			case 86:
				configure_level(_t("Use asteroids to destroy\nthe robots!"), true, 10, 9, 8, 30);	
				break;		
			
			case 87:
				configure_level(_t("Destroy all robots"), false, 10, 6, 5, 40);	
				break;		
			
			case 88:
				configure_level(_t("Destroy all robots"), false, 16, 8, 7, 40);	
				break;		
			
			case 89:
				configure_level(_t("Destroy all robots"), false, 20, 12, 11, 40);	
				break;		
			
			case 90:
				configure_level(_t("Destroy all robots"), false, 20, 11, 10, 40);	
				break;		
			
			// Gray robots
			
			case 91:
				configure_level(_t("Destroy all robots"), false, 12, 4, 3, 30);	
				break;		
			
			case 92:
				configure_level(_t("Destroy all robots"), false, 10, 5, 4, 30);	
				break;		
			
			case 93:
				configure_level(_t("Destroy all robots"), false, 12, 6, 5, 30);	
				break;		
			
			case 94:
				configure_level(_t("Destroy all robots"), false, 15, 8, 7, 30);	
				break;		
			
			// Final missions
			
			case 95:
				// Levels 95 and 100 show their tips, as the tutorial rows do; every tip string in
				// this table has a matching Spanish entry in Localizer.
				configure_level(_t("Shoot the comet!"), true, 10, 9, 8, 20);	
				break;		
			
			case 96:
				configure_level(_t("Destroy all robots"), false, 20, 10, 9, 30);	
				break;		
			
			case 97:
				configure_level(_t("Destroy all robots"), false, 10, 8, 7, 30);	
				break;		
			
			case 98:
				configure_level(_t("Destroy all robots"), false, 10, 7, 6, 30);	
				break;		
			
			case 99:
				configure_level(_t("Destroy all robots"), false, 5, 4, 3, 30);	
				break;		
			
			case 100:
				configure_level(_t("The last robots! :-)"), true, 12, 10, 9, 30);	
				break;		
			
			default:
				// Any level above 100, and any negative level, lands here and gets 12 shots, star
				// values 5 and 4, and camera distance 40.
				configure_level(_t("Destroy all robots"), false, 12, 5, 4, 40);	
				break;		
		}
	}
	
	
	/// <summary>
	/// Writes each argument to its static target. The assignments are independent, so their order
	/// does not matter. cam_distance is a float, but every caller passes a whole number, which
	/// converts implicitly.
	/// </summary>
	private static void configure_level(string tip, bool show_tip, int shoots, int stars_3, int stars_2, float cam_distance)
	{
		GameCore.shoots_remaining = shoots;
		GameCore.current_tip = tip;
		GameCore.show_tip = show_tip;
		GameCore.stars_3 = stars_3;
		GameCore.stars_2 = stars_2;
		// The camera distance goes to CameraMotion rather than GameCore, so each configured level
		// overwrites CameraMotion.distance.
		CameraMotion.distance = cam_distance;
	}
}
