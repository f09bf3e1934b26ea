/*
 * Runs the game's screen flow, HUD, level progress and saved stars from a single MonoBehaviour
 * that is rebuilt in every scene, while its static fields keep the session state across scene
 * loads. Start picks the backdrop, decides which screen to show from current_level, and on first
 * use loads the saved stars and laser time from PlayerPrefs. OnGUI draws whichever screen
 * screen_id names and changes screen_id, Time.timeScale or the level in answer to button presses.
 * Update checks every half second whether the robots or the shots have run out, then rates and
 * saves the level. Scene changes go through load_level, which must set current_level before the
 * new scene's OnEnable and Start read it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCore : MonoBehaviour
{
	public static bool debug_mode = false;
	
	/// <summary>
	/// Edition switch that drives level count, store buttons and ads; being static, a change made
	/// in Start lasts for the rest of the run.
	/// </summary>
	private static Targets.version target = Targets.version.Android_paid;
	private static string version = "1.2";
    /// <summary>
    /// Keyed by platform name and passed whole to RevMob.Start.
    /// </summary>
    private static readonly Dictionary<string, string> REVMOB_APP_IDS = new Dictionary<string, string>
    {
        { "Android", "YOUR_REVMOB_ANDROID_APP_ID" },
        { "IOS", "YOUR_REVMOB_IOS_APP_ID" },
    };

    private RevMob revmob;
    
    /// <summary>
    /// Backdrop prefabs, one per band of 20 levels; Start instantiates exactly one of them.
    /// </summary>
    public GameObject space_scene_1;
	public GameObject space_scene_2;
	public GameObject space_scene_3;
	public GameObject space_scene_4;
	public GameObject space_scene_5;
	public GameObject space_scene_6;
	
	public AudioClip music_menu;
	public AudioClip sound_press;
	public AudioClip sound_forbidden;
	public AudioClip sound_completed;
	public AudioClip sound_hint;
	public AudioClip sound_atomic;

	public Texture2D icon_robot;
	public Texture2D icon_shoots;
	public Texture2D icon_explosion;
	public Texture2D icon_explosion_disabled;
	public Texture2D icon_reload;
	public Texture2D icon_sound_on;
	public Texture2D icon_sound_off;
	public Texture2D icon_play;
	public Texture2D icon_pause;
	public Texture2D icon_zoom_in;
	public Texture2D icon_zoom_out;
	public Texture2D icon_zoom_in_disabled;
	public Texture2D icon_zoom_out_disabled;
	public Texture2D icon_ok;
	public Texture2D icon_cancel;
	public Texture2D icon_menu;
	public Texture2D icon_star_on;
	public Texture2D icon_star_off;
	public Texture2D icon_lock;
	public Texture2D icon_forward;
	public Texture2D icon_backward;
	public Texture2D icon_up;
	public Texture2D icon_down;
	public Texture2D icon_help;
	public Texture2D icon_debug;
	public Texture2D black_background;
	public Texture2D white_background;
	public Texture2D level_background;
	public Texture2D level_background_locked;
	public Texture2D active_level_background;
	
	public Texture2D dorlano_logo;
	
	public Material skybox1;
	
	public GUISkin guiSkin;
	public GUISkin defaultSkin;
	
	public GameObject atomic_effect;

	/// <summary>
	/// Recomputed at the top of every OnGUI pass as a twelfth of the screen width, so every layout
	/// below scales with it.
	/// </summary>
	private int icon_size;
	private bool small_screen;
	
	/// <summary>
	/// Scratch layout position, moved from element to element while a screen is drawn.
	/// </summary>
	private int cursorx;
	private int cursory;

	/// <summary>
	/// Scratch values for the level grid and the completion stars, shared between OnGUI and
	/// draw_level_select.
	/// </summary>
	private int level_aux;
	private int stars_aux;
	private int size_aux;
	
	private GameObject cam;
	private CameraMotion cam_motion;

	private Rect rect_aux;
	
	/// <summary>
	/// Toggled from the keypad in Update; while set, OnGUI draws nothing at all.
	/// </summary>
	private bool hide_gui = false;
	
	private static bool show_logo = false;
	
	/// <summary>
	/// Time.time stamps for the logo screen and for the last load_level call; the ending text is
	/// timed from ts_level.
	/// </summary>
	private static float ts_logo = 0;
	private static float ts_level = 0;
	/// <summary>
	/// Counts every load_level call in the session; Start shows a fullscreen ad when it is a
	/// multiple of 3.
	/// </summary>
	private static int loaded_levels = 0;
	
	/// <summary>
	/// Set by select_level when a gate fails, and read back by the Stars screen message.
	/// </summary>
	private static int required_stars = 0;
	
	/// <summary>
	/// -999 is the starting value that Start treats as first launch, -1 is the ending sequence, 0
	/// the menu scene, and 1..total_levels the playable levels.
	/// </summary>
	public static int current_level = -999;
	/// <summary>
	/// The last positive level loaded, highlighted in the level grid.
	/// </summary>
	private static int last_current_level = -999;
	/// <summary>
	/// First level shown on the current page of the grid, stepped by 10: 1, 11, 21 and so on.
	/// </summary>
	private static int current_selection_level = 1;
	private static int total_levels = 100;
	/// <summary>
	/// The highest level the player may open, which is one past the last level with stars, clamped
	/// to 1..total_levels.
	/// </summary>
	private static int last_unlocked_level = 1;
	
	/// <summary>
	/// Selects what OnGUI draws; screen_id_previous holds the screen to return to when the debug
	/// screen closes.
	/// </summary>
	private static GUIScreens.screen screen_id = GUIScreens.screen.Logo;
	private static GUIScreens.screen screen_id_previous = GUIScreens.screen.Logo;
	
	/// <summary>
	/// Shots left in the level; notify_shoot lowers it, and the final value sets the star rating.
	/// </summary>
	public static int shoots_remaining = 12;

	private static int robots_remaining = 1;
	/// <summary>
	/// Time.time at which an end condition was first seen; 0 means none is pending.
	/// </summary>
	private static float ts_finished = 0;
	/// <summary>
	/// False from load_level until the new scene's Start ends, so that Update does not judge a
	/// level whose robots are not counted yet.
	/// </summary>
	private static bool level_started = false;
	
	/// <summary>
	/// Set from outside; OnGUI moves from Ingame to the Tip screen on the next pass after show_tip
	/// is raised.
	/// </summary>
	public static string current_tip = string.Empty;
	public static bool show_tip = false;
	
	private static string debug_info = string.Empty;
		
	/// <summary>
	/// Minimum shots left for 3 and for 2 stars; completed_stars holds the rating of the level just
	/// won.
	/// </summary>
	public static int stars_3;
	public static int stars_2;
	public static int completed_stars;

	/// <summary>
	/// Makes the menu scene open straight on the level grid instead of the main menu.
	/// </summary>
	private static bool show_level_selector = false;
	
	/// <summary>
	/// DateTime.ToBinary value of the last laser shot, kept in PlayerPrefs as text; 0 means the
	/// laser has not been used.
	/// </summary>
	private static long ts_atomic = 0;
	
	/// <summary>
	/// Time.time of the last robot count in Update, reset to 0 by load_level so a new level is
	/// counted at once.
	/// </summary>
	private static float ts_check_robots = 0;
		
	/// <summary>
	/// Digits gathered from taps on the corners of the Credits screen; cleared when Credits opens
	/// from the menu.
	/// </summary>
	private static string secret_code = string.Empty;
		
	/// <summary>
	/// Best star count per level, where index 0 is level 1; null means it must be rebuilt from
	/// PlayerPrefs at the next Start.
	/// </summary>
	private static int[] level_stars = null;
		
	private static string _t(string text)
	{
		return Localizer.t(text);
	}
	
	// Use this for initialization
	void Start ()
	{
		// The iOS free edition is capped at 10 levels on every scene start.
		if (target == Targets.version.iOS_free)
		{
			total_levels = 10;
		}
		
		// The level picks the backdrop by bands of 20: level 45 gets scene 3, level 100 and up
		// gets scene 6, and the menu (0), the ending (-1) and first launch (-999) all fall below
		// 20 and get scene 1.
		if (current_level < 20)
		{
			Instantiate(space_scene_1, this.transform.position, this.transform.rotation);
		}
		else if (current_level < 40)
		{
			Instantiate(space_scene_2, this.transform.position, this.transform.rotation);
		}
		else if (current_level < 60)
		{
			Instantiate(space_scene_3, this.transform.position, this.transform.rotation);
		}
		else if (current_level < 80)
		{
			Instantiate(space_scene_4, this.transform.position, this.transform.rotation);
		}
		else if (current_level < 100)
		{
			Instantiate(space_scene_5, this.transform.position, this.transform.rotation);
		}
		else
		{
			Instantiate(space_scene_6, this.transform.position, this.transform.rotation);
		}

		// The joystick exists only in playable levels; OnEnable subscribes to its events only
		// under the same condition, while OnDisable and OnDestroy unsubscribe in any level.
		if (!is_level_playable())
		{
			Destroy (GameObject.Find("EasyJoystick"));
		}
		
		RenderSettings.ambientLight = new Color(1f, 1f, 1f, 1f);
		RenderSettings.skybox = skybox1;
		
		// First launch loads the menu scene at once; loaded_levels is zeroed first so that this
		// load counts as 1.
		if (current_level == -999)
		{
			loaded_levels = 0;
			load_level(0);
            if (Application.platform == RuntimePlatform.Android)
            {
                revmob = RevMob.Start(REVMOB_APP_IDS, "Deadly Robots");
            }
		}
		else if (current_level == -1)
		{
			// The ending scene plays the timed text of the Cinematic screen.
			screen_id = GUIScreens.screen.Cinematic;
		}
		else if (current_level == 0)
		{
			// In the menu scene, show_level_selector (set by the pause menu's exit or the Play
			// button) takes precedence over the logo, which takes precedence over the plain menu.
			if (show_level_selector)
			{
				screen_id = GUIScreens.screen.Level_selection;
			}
			else if (show_logo)
			{
				screen_id = GUIScreens.screen.Logo;
				ts_logo = Time.time;
			}
			else
			{
				screen_id = GUIScreens.screen.Menu;
			}
		}
		else
		{
			// Any positive level starts on the in-game HUD.
			screen_id = GUIScreens.screen.Ingame;
		}

		cam = GameObject.Find("Main Camera");
		// The camera controller is fetched per scene; many buttons cancel its pending click and
		// the joystick handlers turn it on and off.
		cam_motion = (CameraMotion)cam.GetComponent(typeof(CameraMotion));
		
		// The stars are read from PlayerPrefs only once per run, or again after the debug screen
		// sets level_stars to null.
		if (level_stars == null)
		{
			level_stars = new int[total_levels];
			for (int i = 0; i < total_levels; i++)
			{
				level_stars[i] = 0;
			}

			if (PlayerPrefs.GetString("level_stars") != null)
			{
				// The save is a comma-joined list such as "3,0,2", and any entry that does not
				// parse becomes 0.
				string[] stars_string = PlayerPrefs.GetString("level_stars").Split(',');
				// Entries past the array are skipped, for example when the save holds 100 entries
				// and total_levels is 10.
				for (int i = 0; (i < stars_string.Length) && (i < level_stars.Length); i++)
				{
					try
					{
						level_stars[i] = int.Parse(stars_string[i]);
					}
					catch(System.FormatException e)
					{
						level_stars[i] = 0;
					}
						
					if (level_stars[i] > 0)
					{
						// Each level with stars unlocks the one after it, so index i unlocks level
						// i + 2; stars on levels 1 to 5 give 6.
						last_unlocked_level = i + 2;
					}
				}
			}
			
			// A paid Android install with at most 10 levels unlocked runs as the 10-level edition
			// for the rest of the run, since both fields are static.
			if ((last_unlocked_level <= 10) && (target == Targets.version.Android_paid))
			{
				total_levels = 10;
				target = Targets.version.Android_free_10;
			}

			if (PlayerPrefs.GetString("ts_atomic") != null)
			{
				try
				{
					// The stored text is a DateTime.ToBinary value written by atomic_shoot; text
					// that does not parse resets the laser to unused.
					ts_atomic = System.Convert.ToInt64(PlayerPrefs.GetString("ts_atomic"));
				}
				catch(System.FormatException e)
				{
					ts_atomic = 0;
				}
			}
			
			update_last_unlocked_level();
		}
		
		// Counted here so the HUD shows the right number before Update's first half-second check.
		robots_remaining = GameObject.FindGameObjectsWithTag("Robot").Length;
		
		// Set last, once the scene is ready, to let Update begin judging the level.
		level_started = true;

        if (Application.platform == RuntimePlatform.Android)
        {
            revmob = RevMob.Start(REVMOB_APP_IDS, "Deadly Robots");
        }

        if ((target == Targets.version.Android_paid) && is_level_playable())
		{
            // loaded_levels already includes this scene's load; after the first-launch menu load
            // (1), the first level played is load 2 and the next load, a restart or the next
            // level, is 3 and shows the ad.
            if (loaded_levels % 3 == 0)
			{
                if (Application.platform == RuntimePlatform.Android)
				{
                    revmob.ShowFullscreen();
				}
				else
				{
					// Off Android only a log line marks where the ad would have appeared.
					Debug.Log("Muestra anuncio... " + loaded_levels);
				}
			}
		}
		// Called on every scene start, whatever the edition or the level.
		AdvertisementHandler.HideAds();
	}
	
	/// <summary>
	/// Scans the whole array and keeps the last starred index + 2, then clamps to 1..total_levels;
	/// with no starred level the current value is kept and only clamped. With 10 levels all starred
	/// the scan gives 12 and the clamp gives 10.
	/// </summary>
	private void update_last_unlocked_level()
	{
		for (int i = 0; i < level_stars.Length; i++)
		{
			if (level_stars[i] > 0)
			{
				last_unlocked_level = i + 2;
			}
		}
		
		if (last_unlocked_level > total_levels)
		{
			last_unlocked_level = total_levels;
		}
		
		if (last_unlocked_level < 1)
		{
			last_unlocked_level = 1;
		}
	}
	
	/// <summary>
	/// Percent of the screen width in pixels, truncated: widthp(25) on an 800-pixel screen is 200;
	/// heightp does the same for height.
	/// </summary>
	private int widthp(float p)
	{
		return (int)((p * Screen.width) / 100);
	}
	
	private int heightp(float p)
	{
		return (int)((p * Screen.height) / 100);
	}

	public static bool can_shoot()
	{
		return (shoots_remaining > 0);
	}
	
	/// <summary>
	/// Lines are collected only while debug_mode is on.
	/// </summary>
	public static void debug(string text)
	{
		if (debug_mode)
		{
			debug_info += text + "\n";
		}
	}
	
	/// <summary>
	/// Writes the stars back in the comma-joined form that Start parses.
	/// </summary>
	private void saveGame()
	{
		string stars_string = string.Empty;
		for (int i = 0; i < level_stars.Length; i++)
		{
			if (i > 0)
			{
				stars_string += ",";
			}
			stars_string += level_stars[i];
		}
		PlayerPrefs.SetString("level_stars", stars_string);
	}
	
	public static void notify_shoot()
	{
		shoots_remaining--;
	}

	public static void notify_robot_destroyed(string name)
	{
	}

	/// <summary>
	/// Static, so it can be called from any scene; the screen change, the counters and
	/// current_level are all set before the scene load is requested.
	/// </summary>
	public static void load_level (int level)
	{
		// Only a call made from a menu or a level shows Loading; at first launch (-999) and from
		// the ending (-1) the old screen stays.
		if (current_level >= 0)
		{
			screen_id = GUIScreens.screen.Loading;
		}
		
		// Pause, dialogs and the completion screen leave time frozen, so it is restarted before
		// the next scene runs.
		Time.timeScale = 1.0f;
		current_level = level;
		// The menu (0) and the ending (-1) do not replace the last played level.
		if (level > 0)
		{
			last_current_level = level;
		}
		
		// Called after current_level is set, so it sees the level about to load.
		LevelManager.prepare_current_level();
		
		// Clears the end-of-level state so Update starts the new level clean and waits for
		// level_started.
		ts_check_robots = 0;
		ts_finished = 0;
		level_started = false;
		
		ts_level = Time.time;
		
		loaded_levels++;
		
		// Scene names follow the level number: "level0" for the menu, "level-1" for the ending,
		// "level12" for level 12.
		Application.LoadLevel("level" + current_level);
	}

	public static void reload_level()
	{
		load_level(current_level);
	}
	
	public static bool is_ingame()
	{
		return (screen_id == GUIScreens.screen.Ingame);
	}
	
	/// <summary>
	/// The gates run in order: edition level cap, the ending after the last level, the unlock
	/// limit, then the star requirement at the first level of each ten.
	/// </summary>
	private void select_level(int level)
	{
		int total_stars = this.total_stars();
		
		if ((target == Targets.version.iOS_free) || (target == Targets.version.Android_free_10))
		{
			// In the 10-level editions, asking for level 11 or more, for example by pressing Next
			// after level 10, opens the purchase screen.
			if (level > total_levels)
			{
				screen_id = GUIScreens.screen.Buy_full_version;
				return;
			}
		}
		
		// Next on the completion screen of level 100 arrives here as 101 and plays the ending.
		if (level == 101)
		{
			level = -1;
			load_level(level);
			return;
		}
		
		if (level > last_unlocked_level)
		{
			audio.PlayOneShot(sound_forbidden);
			return;
		}
		
		// Levels 11, 21, …, 91 need 80% of all stars from the levels before: level 11 needs
		// (int)(10 × 3 × 0.8) = 24 and level 21 needs 48.
		required_stars = (int)((level - 1) * 3 * 0.8f);
		if (level >= 11 && ((level % 10) == 1))
		{
			if (total_stars < required_stars)
			{
				screen_id = GUIScreens.screen.Stars;
				audio.PlayOneShot(sound_forbidden);
				return;
			}
		}

		load_level(level);
	}

	/// <summary>
	/// Each WASD press drops any click pending in the camera controller before strafing.
	/// </summary>
	private void keys_input()
	{
		if (Input.GetKeyDown (KeyCode.W))
		{
			cam_motion.cancel_last_click();
			cam_motion.strafe_forward();
		}
		if (Input.GetKeyDown (KeyCode.A))
		{
			cam_motion.cancel_last_click();
			cam_motion.strafe_left();
		}
		if (Input.GetKeyDown (KeyCode.S))
		{
			cam_motion.cancel_last_click();
			cam_motion.strafe_backward();
		}
		if (Input.GetKeyDown (KeyCode.D))
		{
			cam_motion.cancel_last_click();
			cam_motion.strafe_right();
		}
	}
	
	/// <summary>
	/// Immediate-mode GUI that can run several times per frame; the shared sizing is computed
	/// first, then exactly one screen is drawn according to screen_id.
	/// </summary>
	private void OnGUI()
	{
		if (hide_gui)
		{
			return;
		}
		
		GUI.skin = guiSkin;
		GUI.depth = 1;
		
		// Menu music runs only outside levels and restarts whenever it has ended.
		if (current_level <= 0 && !audio.isPlaying)
		{
			audio.clip = music_menu;
			audio.Play();
		}
		
		// Example: 800 pixels wide gives 66-pixel icons and a font of 66 − 38 = 28; 480 wide gives
		// 40-pixel icons and a font of 2, raised to the floor of 14.
		icon_size = Screen.width / 12;
		if (icon_size < 40)
		{
			small_screen = true;
		}
		else
		{
			small_screen = false;
		}
				
		int font_size = (icon_size - 38);
		if (font_size < 14)
		{
			font_size = 14;
		}
		else if (font_size > 36)
		{
			font_size = 36;
		}
		GUI.skin.label.fontSize = font_size;
		GUI.skin.box.fontSize = font_size;

		keys_input();
		
		// The debug button covers the bottom-right corner on every screen but the main menu, and
		// remembers the current screen for the return.
		if (debug_mode && screen_id != GUIScreens.screen.Menu)
		{
			GUI.DrawTexture(new Rect(Screen.width - icon_size, Screen.height - icon_size, icon_size, icon_size), icon_debug);

			if (GUI.Button(new Rect(Screen.width - icon_size, Screen.height - icon_size, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				screen_id_previous = screen_id;
				screen_id = GUIScreens.screen.Debug_screen;
			}
		}
		
		if (screen_id == GUIScreens.screen.Ingame)
		{
			// A raised tip takes over from the HUD and the flag is lowered, so the hint sound
			// plays once per tip.
			if (show_tip)
			{
				audio.PlayOneShot(sound_hint);
				screen_id = GUIScreens.screen.Tip;
				show_tip = false;
			}
			
			// The left side shows the robot icon and count, then the shot icon and count, each
			// spaced by a fraction of the width.
			cursorx = widthp(5);
			cursory = heightp(5);
			GUI.DrawTexture(new Rect(cursorx, cursory, icon_size, icon_size), icon_robot);
			
			cursorx += icon_size / 2 + widthp(5);
			cursory = heightp(5);
			GUI.Label(new Rect(cursorx, cursory, icon_size, icon_size), string.Empty + robots_remaining);
			
			cursorx += icon_size + widthp(2);
			cursory = heightp(5);
			GUI.DrawTexture(new Rect(cursorx, cursory, icon_size, icon_size), icon_shoots);
			
			cursorx += icon_size / 2 + widthp(5);
			cursory = heightp(5);
			GUI.Label(new Rect(cursorx, cursory, icon_size, icon_size), string.Empty + shoots_remaining);
			
			// The right-side buttons are laid out from the right edge inward: menu, pause, sound,
			// laser, restart, each one icon plus 2% of the width further left.
			cursorx = Screen.width;
			cursory = heightp(5);
			
			cursorx -= widthp(2);
			cursorx -= icon_size;
			GUI.DrawTexture(new Rect(cursorx, cursory, icon_size, icon_size), icon_menu);
						
			if (GUI.Button(new Rect(cursorx, cursory, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 0f;
				screen_id = GUIScreens.screen.Confirm_menu;
			}
						
			cursorx -= widthp(2);
			cursorx -= icon_size;
			GUI.DrawTexture(new Rect(cursorx, cursory, icon_size, icon_size), icon_pause);
			
			if (GUI.Button(new Rect(cursorx, cursory, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();

				// The same button pauses and resumes, using Time.timeScale as the state.
				if (Time.timeScale > 0f)
				{
					Time.timeScale = 0f;
					screen_id = GUIScreens.screen.Paused;
				}
				else
				{
					Time.timeScale = 1f;
					screen_id = GUIScreens.screen.Ingame;
				}
			}
			
			cursorx -= widthp(2);
			cursorx -= icon_size;
			if (AudioListener.volume > 0f)
			{
				GUI.DrawTexture(new Rect(cursorx, cursory, icon_size, icon_size), icon_sound_on);
			}
			else
			{
				GUI.DrawTexture(new Rect(cursorx, cursory, icon_size, icon_size), icon_sound_off);
			}
			
			if (GUI.Button(new Rect(cursorx, cursory, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				// Sound is muted or restored for the whole game through the listener volume, which
				// the icon above reflects.
				if (AudioListener.volume > 0)
				{
					AudioListener.volume = 0f;
				}
				else
				{
					AudioListener.volume = 1f;
				}
			}

			cursorx -= widthp(2);
			cursorx -= icon_size;
			// The icon shows whether the laser is ready, but the button opens the laser dialog in
			// either case, and that dialog explains a refusal.
			if (can_atomic_shoot())
			{
				GUI.DrawTexture(new Rect(cursorx, cursory, icon_size, icon_size), icon_explosion);
			}
			else
			{
				GUI.DrawTexture(new Rect(cursorx, cursory, icon_size, icon_size), icon_explosion_disabled);
			}
			
			if (GUI.Button(new Rect(cursorx, cursory, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				screen_id = GUIScreens.screen.Confirm_atomic;
			}
						
			cursorx -= widthp(2);
			cursorx -= icon_size;
			GUI.DrawTexture(new Rect(cursorx, cursory, icon_size, icon_size), icon_reload);
									
			if (GUI.Button(new Rect(cursorx, cursory, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 0f;
				screen_id = GUIScreens.screen.Confirm_restart;
			}
		}
		else if (screen_id == GUIScreens.screen.Loading)
		{
			GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), _t("Loading"));
		}
		else if (screen_id == GUIScreens.screen.Paused)
		{
			GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), _t("Game paused"));
			
			GUI.DrawTexture(new Rect(widthp(50) - icon_size/2, heightp(80) - icon_size/2, icon_size, icon_size), icon_play);
			
			if (GUI.Button(new Rect(widthp(50) - icon_size/2, heightp(80) - icon_size/2, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 1f;
				screen_id = GUIScreens.screen.Ingame;
			}
		}
		else if (screen_id == GUIScreens.screen.Confirm_restart)
		{
			GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), _t("Restart level?"));
				
			GUI.DrawTexture(new Rect(widthp(50) - (icon_size * 2), heightp(80) - icon_size/2, icon_size, icon_size), icon_ok);
			
			if (GUI.Button(new Rect(widthp(50) - (icon_size * 2), heightp(80) - icon_size/2, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 1f;
				reload_level();
			}
			
			GUI.DrawTexture(new Rect(widthp(50) + icon_size, heightp(80) - icon_size/2, icon_size, icon_size), icon_cancel);
			
			if (GUI.Button(new Rect(widthp(50) + icon_size, heightp(80) - icon_size/2, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 1f;
				screen_id = GUIScreens.screen.Ingame;
			}

			// The camera controller's pending click is cleared on every pass while the dialog is
			// shown.
			cam_motion.cancel_last_click();
		}
		else if (screen_id == GUIScreens.screen.Confirm_atomic)
		{
			// The laser dialog does not freeze time, unlike the restart and exit dialogs.
			if (can_atomic_shoot())
			{
				GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), _t("The dark matter laser can\nbe used only once\neach 24 hours.\n\nShoot laser now?"));
				
				GUI.DrawTexture(new Rect(widthp(50) - (icon_size * 2), heightp(80) - icon_size/2, icon_size, icon_size), icon_ok);
				
				if (GUI.Button(new Rect(widthp(50) - (icon_size * 2), heightp(80) - icon_size/2, icon_size, icon_size), string.Empty))
				{
					audio.PlayOneShot(sound_press);
					cam_motion.cancel_last_click();
					screen_id = GUIScreens.screen.Ingame;
					atomic_shoot();
				}
				
				GUI.DrawTexture(new Rect(widthp(50) + icon_size, heightp(80) - icon_size/2, icon_size, icon_size), icon_cancel);
				
				if (GUI.Button(new Rect(widthp(50) + icon_size, heightp(80) - icon_size/2, icon_size, icon_size), string.Empty))
				{
					audio.PlayOneShot(sound_press);
					cam_motion.cancel_last_click();
					screen_id = GUIScreens.screen.Ingame;
				}
				
				cam_motion.cancel_last_click();
			}
			else
			{
				// The refusal text follows can_atomic_shoot's rules: from level 80 the laser is
				// blocked whatever the time.
				if (current_level < 80)
				{
					GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), _t("The dark matter laser can\nbe used only once\neach 24 hours."));
				}
				else
				{
					GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), _t("The magnetic field of the\nnearby star is blocking the laser."));
				}
				
				GUI.DrawTexture(new Rect(widthp(50) - icon_size/2, heightp(80) - icon_size/2, icon_size, icon_size), icon_ok);
				
				if (GUI.Button(new Rect(widthp(50) - icon_size/2, heightp(80) - icon_size/2, icon_size, icon_size), string.Empty))
				{
					audio.PlayOneShot(sound_press);
					cam_motion.cancel_last_click();
					screen_id = GUIScreens.screen.Ingame;
				}
				
				cam_motion.cancel_last_click();
			}
		}
		else if (screen_id == GUIScreens.screen.Confirm_menu)
		{
			GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), _t("Exit to main menu?"));
			
			GUI.DrawTexture(new Rect(widthp(50) - (icon_size * 2), heightp(80) - icon_size/2, icon_size, icon_size), icon_ok);
				
			if (GUI.Button(new Rect(widthp(50) - (icon_size * 2), heightp(80) - icon_size/2, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 1f;
				// Returning through load_level(0) with show_level_selector set opens the menu
				// scene on the level grid.
				show_level_selector = true;
				load_level(0);
			}
			
			GUI.DrawTexture(new Rect(widthp(50) + icon_size, heightp(80) - icon_size/2, icon_size, icon_size), icon_cancel);
			
			if (GUI.Button(new Rect(widthp(50) + icon_size, heightp(80) - icon_size/2, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 1f;
				screen_id = GUIScreens.screen.Ingame;
			}

			cam_motion.cancel_last_click();
		}
		else if (screen_id == GUIScreens.screen.Cinematic)
		{
			// Seconds since the ending scene was loaded; each line shows for 4 seconds with
			// 2-second gaps, and after 20 seconds THE END stays with a menu button.
			float t = Time.time - ts_level;

			
			if ((t > 2) && (t < 6))
			{
				GUI.Label(new Rect(widthp(20), heightp(30), widthp(60), heightp(50)), _t("Congratulations!\nAll robots have been destroyed."));
			}
			else if ((t > 8) && (t < 12))
			{
				GUI.Label(new Rect(widthp(20), heightp(30), widthp(60), heightp(50)), _t("The galaxy is safe again."));
			}
			else if ((t > 14) && (t < 18))
			{
				GUI.Label(new Rect(widthp(20), heightp(30), widthp(60), heightp(50)), _t("Now you can return home as a hero."));
			}
			else if (t > 20)
			{
				GUI.Label(new Rect(widthp(20), heightp(30), widthp(60), heightp(50)), _t("THE END"));

				cursorx = widthp(50) - icon_size / 2;
				cursory = heightp(70);
				GUI.DrawTexture(new Rect(cursorx, cursory, icon_size, icon_size), icon_menu);
				
				if (GUI.Button(new Rect(cursorx, cursory, icon_size, icon_size), string.Empty))
				{
					audio.PlayOneShot(sound_press);
					cam_motion.cancel_last_click();
					Time.timeScale = 1f;
					show_level_selector = false;
					load_level(0);
				}
			}
		}
		else if (screen_id == GUIScreens.screen.Logo)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black_background);
			
			// The logo screen is a black screen for 2 seconds, after which the main menu follows.
			if (Time.time - ts_logo > 2f)
			{
				screen_id = GUIScreens.screen.Menu;
			}
		}
		else if (screen_id == GUIScreens.screen.Menu)
		{
			GUI.DrawTexture(new Rect(0, heightp(90), Screen.width, heightp(11)), black_background);
			GUI.DrawTexture(new Rect(0, heightp(90) - 1, Screen.width, 1), white_background);
			
			int x1;
			int x2;
			int x3;
			int x4;
			int w;
			
			// iOS_paid shows three equal thirds (Play, Credits, Quit) and no store button, so its
			// x4 = -1 is never drawn. The other editions use quarters with a store button (Full
			// version or No ads) in the 50% slot, which is x4.
			if (target == Targets.version.iOS_paid)
			{
				x1 = 0;
				x2 = widthp(33);
				x3 = widthp(66);
				x4 = -1;
				w = widthp(33);
			}
			else
			{
				x1 = 0;
				x2 = widthp(25);
				x3 = widthp(75);
				x4 = widthp(50);
				w = widthp(25);
			}
			
			cursorx = widthp(0);
			cursory = heightp(90);
			rect_aux = new Rect(x1, cursory, w, heightp(10));
			GUI.Label(rect_aux, _t("Play"));
			if (GUI.Button(rect_aux, string.Empty))
			{
				audio.PlayOneShot(sound_press);
				show_level_selector = true;
				screen_id = GUIScreens.screen.Level_selection;
			}
			rect_aux = new Rect(x4, cursory, w, heightp(10));
			if ((target == Targets.version.iOS_free) || (target == Targets.version.Android_free_10))
			{
				GUI.Label(rect_aux, _t("Full version"));
				if (GUI.Button(rect_aux, string.Empty))
				{
					audio.PlayOneShot(sound_press);
					screen_id = GUIScreens.screen.Buy_full_version;
				}
			}
			else if ((target == Targets.version.Android_paid))
			{
				GUI.Label(rect_aux, _t("No ads"));
				if (GUI.Button(rect_aux, string.Empty))
				{
					audio.PlayOneShot(sound_press);
					screen_id = GUIScreens.screen.Buy_full_version;
				}
			}
			
			rect_aux = new Rect(x2, cursory, w, heightp(10));
			GUI.Label(rect_aux, _t("Credits"));
			if (GUI.Button(rect_aux, string.Empty))
			{
				audio.PlayOneShot(sound_press);
				screen_id = GUIScreens.screen.Credits;
				secret_code = string.Empty;
			}
			cursorx += widthp(25);
			
			rect_aux = new Rect(x3, cursory, w, heightp(10));
			GUI.Label(rect_aux, _t("Quit"));
			if (GUI.Button(rect_aux, string.Empty))
			{
				audio.PlayOneShot(sound_press);
				screen_id = GUIScreens.screen.Confirm_quit;
			}
			
			// The title font is tied to the width here; OnGUI sets the label size again at the top
			// of the next pass.
			guiSkin.label.fontSize = Screen.width / 15;
			GUI.DrawTexture(new Rect(0, heightp(0), Screen.width, heightp(20)), black_background);
			GUI.DrawTexture(new Rect(0, heightp(20), Screen.width, 1), white_background);
			if (target == Targets.version.iOS_free)
			{
				GUI.Label(new Rect(0, heightp(0), Screen.width, heightp(20)), "Deadly Robots Lite");
			}
			else
			{
				GUI.Label(new Rect(0, heightp(0), Screen.width, heightp(20)), "Deadly Robots");
			}
		}
		else if (screen_id == GUIScreens.screen.Confirm_quit)
		{
			GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), _t("Do you really\nwant to quit?"));
			
			GUI.DrawTexture(new Rect(widthp(50) - (icon_size * 2), heightp(80) - icon_size/2, icon_size, icon_size), icon_ok);
				
			if (GUI.Button(new Rect(widthp(50) - (icon_size * 2), heightp(80) - icon_size/2, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				Application.Quit();
			}
			
			GUI.DrawTexture(new Rect(widthp(50) + icon_size, heightp(80) - icon_size/2, icon_size, icon_size), icon_cancel);
			
			if (GUI.Button(new Rect(widthp(50) + icon_size, heightp(80) - icon_size/2, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				screen_id = GUIScreens.screen.Menu;
			}

			cam_motion.cancel_last_click();
		}
		else if (screen_id == GUIScreens.screen.Buy_full_version)
		{
			// The message depends on the edition, and the OK button opens the matching store page.
			if ((target == Targets.version.Android_paid))
			{
				GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), _t("Buy the pro version to remove\nads and enjoy the best\nDeadly Robots experience.\n\nGo to the Play Store now?"));
			}
			if (target == Targets.version.Android_free_10)
			{
				GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), _t("Full version has 100 levels,\nlots of new elements\nand unlimited fun!\n\nGo to the Play Store now?"));
			}
			if (target == Targets.version.iOS_free)
			{
				GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), _t("Full version has 100 levels,\nlots of new elements\nand unlimited fun!\n\nGo to the App Store now?"));
			}
			
			GUI.DrawTexture(new Rect(widthp(50) - (icon_size * 2), heightp(80) - icon_size/2, icon_size, icon_size), icon_ok);
				
			if (GUI.Button(new Rect(widthp(50) - (icon_size * 2), heightp(80) - icon_size/2, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				if ((target == Targets.version.Android_paid) || (target == Targets.version.Android_free_10))
				{
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorlano.robotspro");
				}
				if (target == Targets.version.iOS_free)
				{
					Application.OpenURL("https://itunes.apple.com/us/app/deadly-robots/id853585277?mt=8");
				}
			}
			
			GUI.DrawTexture(new Rect(widthp(50) + icon_size, heightp(80) - icon_size/2, icon_size, icon_size), icon_cancel);
			
			if (GUI.Button(new Rect(widthp(50) + icon_size, heightp(80) - icon_size/2, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 1f;
				// From the menu scene Cancel returns to the menu; from a level it loads the menu
				// scene, because this screen is reached there from select_level and not from a
				// paused game.
				if (current_level == 0)
				{
					screen_id = GUIScreens.screen.Menu;
				}
				else
				{
					load_level(0);
				}
			}

			cam_motion.cancel_last_click();
		}
		else if (screen_id == GUIScreens.screen.Credits)
		{
			GUI.DrawTexture(new Rect(0, heightp(0), Screen.width, heightp(10)), black_background);
			GUI.DrawTexture(new Rect(0, heightp(10), Screen.width, 1), white_background);
			GUI.Label(new Rect(widthp(30), heightp(0), widthp(40), heightp(10)), _t("Credits"));

			string credits_text = "\n";
			credits_text += _t("Design, programming and testing:\n");
			credits_text += "Jordan Pell\n";
			credits_text += "\n";
			credits_text += _t("Contributors:\n");
			credits_text += _t("Dana Ortiz - Music\n");
			credits_text += _t("Morgan Reed (www.textures.example) - Textures\n");
			credits_text += _t("Jamie Hollis - Barrel model\n");
			credits_text += "\n";

			credits_text += "Bluefin Games Ltd.\nCopyright (c) 2014\n";
			credits_text += "\n";
			
			// The long credits text uses a quarter of the icon size as its font size.
			GUI.skin.label.fontSize = icon_size / 4;
			GUI.skin.box.fontSize = icon_size / 4;
			GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(70)), credits_text);
			
			GUI.DrawTexture(new Rect(widthp(50) - icon_size/2, heightp(90) - icon_size/2, icon_size, icon_size), icon_ok);
			
			if (GUI.Button(new Rect(widthp(50) - icon_size/2, heightp(90) - icon_size/2, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				screen_id = GUIScreens.screen.Menu;
			}
			
			// The logo is half as tall as it is wide, an eighth of the screen width, and rests
			// just above the OK button.
			int logo_width = Screen.width / 8;
			int logo_height = logo_width / 2;
			GUI.DrawTexture(new Rect(widthp(72) - logo_width/2, heightp(89) - logo_height, logo_width, logo_height), dorlano_logo);

			// Four invisible buttons, each 20% of the width square, sit in the screen corners and
			// append the digits 1 to 4 to secret_code, clockwise from top-left except that 3 is
			// bottom-left and 4 bottom-right.
			int corner_size = widthp(20);
			if (GUI.Button(new Rect(widthp(0), heightp(0), corner_size, corner_size), string.Empty))
			{
				secret_code += "1";
				check_secret_code();
			}
			if (GUI.Button(new Rect(Screen.width - corner_size, heightp(0), corner_size, corner_size), string.Empty))
			{
				secret_code += "2";
				check_secret_code();
			}
			if (GUI.Button(new Rect(widthp(0), Screen.height - corner_size, corner_size, corner_size), string.Empty))
			{
				secret_code += "3";
				check_secret_code();
			}
			if (GUI.Button(new Rect(Screen.width - corner_size, Screen.height - corner_size, corner_size, corner_size), string.Empty))
			{
				secret_code += "4";
				check_secret_code();
			}

			cam_motion.cancel_last_click();
		}
		else if (screen_id == GUIScreens.screen.Stars)
		{
			GUI.DrawTexture(new Rect(0, heightp(0), Screen.width, heightp(10)), black_background);
			GUI.DrawTexture(new Rect(0, heightp(10), Screen.width, 1), white_background);
			GUI.Label(new Rect(widthp(30), heightp(0), widthp(40), heightp(10)), _t("Not enough stars"));
			GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(70)), _t("You need at least ") + required_stars + _t(" stars\nin the previous levels\nto proceed."));
			GUI.DrawTexture(new Rect(widthp(50) - icon_size/2, heightp(90) - icon_size/2, icon_size, icon_size), icon_ok);
			if (GUI.Button(new Rect(widthp(50) - icon_size/2, heightp(90) - icon_size/2, icon_size, icon_size), string.Empty))
			{
				audio.PlayOneShot(sound_press);
				
				// From the grid, OK returns to the grid; from a level, it returns to that level's
				// completion screen.
				if (current_level == 0)
				{
					screen_id = GUIScreens.screen.Level_selection;
				}
				else
				{
					screen_id = GUIScreens.screen.Completed;
				}
			}
		
			cam_motion.cancel_last_click();
		}
		else if (screen_id == GUIScreens.screen.Level_selection)
		{
			// Two rows of five square tiles, each 15% of the width with 1% gaps: on 800 pixels the
			// tiles are 120 wide and start 84 pixels in, meeting just above and below mid-height.
			int level_width = widthp(15);
			int width_space = widthp(1);
			int level_height = level_width;

			GUI.DrawTexture(new Rect(0, heightp(0), Screen.width, heightp(10)), black_background);
			GUI.DrawTexture(new Rect(0, heightp(10), Screen.width, 1), white_background);
			GUI.Label(new Rect(widthp(30), heightp(0), widthp(40), heightp(10)), _t("Select level"));
			
			cursorx = widthp(10.5f);
			cursory = heightp(53) - level_height;
			
			for (level_aux = current_selection_level; level_aux < current_selection_level + 5; level_aux++)
			{
				draw_level_select(level_aux, cursorx, cursory, level_width, level_height);
				cursorx += level_width + width_space;
			}
			cursorx = widthp(10.5f);
			cursory = heightp(55);
			for (level_aux = current_selection_level + 5; level_aux < current_selection_level + 10; level_aux++)
			{
				draw_level_select(level_aux, cursorx, cursory, level_width, level_height);
				cursorx += level_width + width_space;
			}

			cursory = heightp(60) - icon_size;
			rect_aux = new Rect(widthp(1), cursory, icon_size, icon_size);
			// The back arrow shows from the second page on; the forward arrow shows while a later
			// page exists, so with 100 levels the last page starts at 91 (91 + 9 = 100 is not less
			// than 100) and with 10 levels there is no forward arrow.
			if (current_selection_level > 1)
			{	
				if (GUI.Button(rect_aux, string.Empty))
				{
					audio.PlayOneShot(sound_press);
					current_selection_level -= 10;
				}
				GUI.DrawTexture(rect_aux, icon_backward);
			}
			
			cursory = heightp(60) - icon_size;
			rect_aux = new Rect(Screen.width - widthp(1) - icon_size, cursory, icon_size, icon_size);
			if (current_selection_level + 9 < total_levels)
			{							
				if (GUI.Button(rect_aux, string.Empty))
				{
					audio.PlayOneShot(sound_press);
					current_selection_level += 10;
				}
				GUI.DrawTexture(rect_aux, icon_forward);
			}
			
			rect_aux = new Rect(widthp(50) - icon_size / 2, Screen.height - icon_size - heightp(2), icon_size, icon_size);
			if (GUI.Button(rect_aux, string.Empty))
			{
				audio.PlayOneShot(sound_press);
				show_level_selector = false;
				screen_id = GUIScreens.screen.Menu;
			}
			GUI.DrawTexture(rect_aux, icon_menu);
			
			// The star total is left-aligned, and the skin's alignment is set back to centered for
			// everything drawn after it.
			guiSkin.label.alignment = TextAnchor.MiddleLeft;
			
			int total_stars = this.total_stars();
			
			if (total_stars >= 0)
			{
				cursorx = widthp(90);
				GUI.Label(new Rect(cursorx, heightp(0), widthp(20), heightp(10)), string.Empty + total_stars);
				GUI.DrawTexture(new Rect(cursorx - heightp(7), heightp(2), heightp(6), heightp(6)), icon_star_on);
			}
			
			guiSkin.label.alignment = TextAnchor.MiddleCenter;
		}
		else if (screen_id == GUIScreens.screen.Completed)
		{			
			GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), string.Empty);
			GUI.Label(new Rect(widthp(20), heightp(33), widthp(60), heightp(50)), _t("Level complete"));
			
			// The three stars, each 6% of the width, start at 41% so that they sit near the centre
			// of the box.
			size_aux = widthp(6);
			if (completed_stars == 3)
			{
				GUI.DrawTexture(new Rect(widthp(41), heightp(35), size_aux, size_aux), icon_star_on);
				GUI.DrawTexture(new Rect(widthp(41) + size_aux, heightp(35), size_aux, size_aux), icon_star_on);
				GUI.DrawTexture(new Rect(widthp(41) + (size_aux * 2), heightp(35), size_aux, size_aux), icon_star_on);
			}
			else if (completed_stars == 2)
			{
				GUI.DrawTexture(new Rect(widthp(41), heightp(35), size_aux, size_aux), icon_star_on);
				GUI.DrawTexture(new Rect(widthp(41) + size_aux, heightp(35), size_aux, size_aux), icon_star_on);
				GUI.DrawTexture(new Rect(widthp(41) + (size_aux * 2), heightp(35), size_aux, size_aux), icon_star_off);
			}
			else if (completed_stars == 1)
			{
				GUI.DrawTexture(new Rect(widthp(41), heightp(35), size_aux, size_aux), icon_star_on);
				GUI.DrawTexture(new Rect(widthp(41) + size_aux, heightp(35), size_aux, size_aux), icon_star_off);
				GUI.DrawTexture(new Rect(widthp(41) + (size_aux * 2), heightp(35), size_aux, size_aux), icon_star_off);
			}
			else
			{
				GUI.DrawTexture(new Rect(widthp(41), heightp(35), size_aux, size_aux), icon_star_off);
				GUI.DrawTexture(new Rect(widthp(41) + size_aux, heightp(35), size_aux, size_aux), icon_star_off);
				GUI.DrawTexture(new Rect(widthp(41) + (size_aux * 2), heightp(35), size_aux, size_aux), icon_star_off);
			}
			
			// Restart, menu and next sit at the middle, left and right of the box; Next goes
			// through select_level, so the unlock and star gates still apply.
			rect_aux = new Rect(widthp(50) - icon_size/2, heightp(80) - icon_size/2, icon_size, icon_size);
			if (GUI.Button(rect_aux, string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 1f;
				reload_level();
			}
			GUI.DrawTexture(rect_aux, icon_reload);
			
			rect_aux = new Rect(widthp(50) - (icon_size * 2), heightp(80) - icon_size/2, icon_size, icon_size);
			if (GUI.Button(rect_aux, string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 1f;
				load_level(0);
			}
			GUI.DrawTexture(rect_aux, icon_menu);
			
			rect_aux = new Rect(widthp(50) + icon_size, heightp(80) - icon_size/2, icon_size, icon_size);
			if (GUI.Button(rect_aux, string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				select_level(current_level + 1);
			}
			GUI.DrawTexture(rect_aux, icon_forward);
		}
		else if (screen_id == GUIScreens.screen.Failed)
		{
			GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), _t("Level failed, try again"));
			
			rect_aux = new Rect(widthp(50) - (icon_size * 2), heightp(80) - icon_size/2, icon_size, icon_size);
			if (GUI.Button(rect_aux, string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 1f;
				reload_level();
			}
			GUI.DrawTexture(rect_aux, icon_reload);
			
			rect_aux = new Rect(widthp(50) + icon_size, heightp(80) - icon_size/2, icon_size, icon_size);
			if (GUI.Button(rect_aux, string.Empty))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 1f;
				load_level(0);
			}
			GUI.DrawTexture(rect_aux, icon_menu);
		}
		else if (screen_id == GUIScreens.screen.Tip)
		{
			// Time stays frozen for as long as the tip is shown, since it is set again on every
			// pass.
			Time.timeScale = 0f;
			GUI.Box(new Rect(widthp(20), heightp(20), widthp(60), heightp(60)), current_tip);
			rect_aux = new Rect(widthp(50) - icon_size/2, heightp(80) - icon_size/2, icon_size, icon_size);
			if (GUI.Button(rect_aux, icon_ok))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 1f;
				screen_id = GUIScreens.screen.Ingame;
			}
			GUI.DrawTexture(rect_aux, icon_ok);
		}
		else if (screen_id == GUIScreens.screen.Debug_screen)
		{
			// The debug screen uses the default skin, and the game skin is restored before the
			// final two buttons are drawn.
			GUI.skin = defaultSkin;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black_background);
			Time.timeScale = 0f;
			
			int x = widthp(20);
			int y = heightp(20);
			// Each reset nulls level_stars and reloads the menu scene, so the next Start rebuilds
			// the stars and the unlock state from PlayerPrefs.
			if (GUI.Button(new Rect(x * 0, y * 0, x, y), "Reset Player Prefs"))
			{
				PlayerPrefs.DeleteAll();
				audio.PlayOneShot(sound_press);
				
				ts_atomic = 0;
				last_unlocked_level = 1;
				level_stars = null;
				load_level(0);
			}
			if (GUI.Button(new Rect(x * 1, y * 0, x, y), "Reset stars"))
			{
				PlayerPrefs.DeleteKey("level_stars");
				audio.PlayOneShot(sound_press);

				ts_atomic = 0;
				last_unlocked_level = 1;
				level_stars = null;
				load_level(0);
			}
			// The array is overwritten and saved before being nulled, so the next Start reloads
			// this preset from PlayerPrefs.
			if (GUI.Button(new Rect(x * 2, y * 0, x, y), "1 Stars"))
			{
				for (int i = 0; i < level_stars.Length; i++)
				{
					level_stars[i] = 1;
				}
				saveGame();
				audio.PlayOneShot(sound_press);
				
				last_unlocked_level = 1;
				level_stars = null;
				load_level(0);
			}
			if (GUI.Button(new Rect(x * 3, y * 0, x, y), "2 Stars"))
			{
				for (int i = 0; i < level_stars.Length; i++)
				{
					level_stars[i] = 2;
				}
				saveGame();
				audio.PlayOneShot(sound_press);
				
				last_unlocked_level = 1;
				level_stars = null;
				load_level(0);
			}
			if (GUI.Button(new Rect(x * 4, y * 0, x, y), "3 Stars"))
			{
				for (int i = 0; i < level_stars.Length; i++)
				{
					level_stars[i] = 3;
				}
				saveGame();
				audio.PlayOneShot(sound_press);
				
				last_unlocked_level = 1;
				level_stars = null;
				load_level(0);
			}
			if (GUI.Button(new Rect(x * 0, y * 1, x, y), "Ending sequence"))
			{
				load_level(-1);
			}
			// The laser is made ready at once, both in memory and in PlayerPrefs.
			if (GUI.Button(new Rect(x * 1, y * 1, x, y), "Reset laser"))
			{
				ts_atomic = 0;
				PlayerPrefs.SetString("ts_atomic", ts_atomic + "");
				audio.PlayOneShot(sound_press);
			}
			if (GUI.Button(new Rect(x * 2, y * 1, x, y), "Half game, 1 star"))
			{
				for (int i = 0; i < level_stars.Length; i++)
				{
					// Only the first half of the levels gets stars: with 100 levels, indices
					// 0..49.
					if (i < total_levels / 2)
					{
						level_stars[i] = 1;
					}
					else
					{
						level_stars[i] = 0;
					}
				}
				saveGame();
				audio.PlayOneShot(sound_press);
				last_unlocked_level = 1;
				level_stars = null;
				load_level(0);
			}
			if (GUI.Button(new Rect(x * 3, y * 1, x, y), "Half game, 2 stars"))
			{
				for (int i = 0; i < level_stars.Length; i++)
				{
					if (i < total_levels / 2)
					{
						level_stars[i] = 2;
					}
					else
					{
						level_stars[i] = 0;
					}
				}
				saveGame();
				audio.PlayOneShot(sound_press);
				last_unlocked_level = 1;
				level_stars = null;
				load_level(0);
			}
			if (GUI.Button(new Rect(x * 4, y * 1, x, y), "Half game, 3 stars"))
			{
				for (int i = 0; i < level_stars.Length; i++)
				{
					if (i < total_levels / 2)
					{
						level_stars[i] = 3;
					}
					else
					{
						level_stars[i] = 0;
					}
				}
				saveGame();
				audio.PlayOneShot(sound_press);
				last_unlocked_level = 1;
				level_stars = null;
				load_level(0);
			}
			
			GUI.Box(new Rect(x * 0, y * 2, Screen.width, y), "ts_atomic=" + ts_atomic);
			GUI.Box(new Rect(x * 0, y * 3, x * 1, y), "icon=" + icon_size);
			GUI.Box(new Rect(x * 1, y * 3, x * 1, y), "font=" + font_size);
			GUI.Box(new Rect(x * 2, y * 3, x * 1, y), string.Empty + Screen.width + "x" + Screen.height);
			
			GUI.skin = guiSkin;
			
			// OK resumes the screen that was open when the debug button was pressed.
			if (GUI.Button(new Rect(widthp(50) - icon_size, heightp(100) - icon_size, icon_size, icon_size), icon_ok))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 1f;
				screen_id = screen_id_previous;
			}
			// Cancel turns debug mode off and reloads the menu with the stars read again from
			// PlayerPrefs.
			if (GUI.Button(new Rect(widthp(50) + icon_size/2, heightp(100) - icon_size, icon_size, icon_size), icon_cancel))
			{
				audio.PlayOneShot(sound_press);
				cam_motion.cancel_last_click();
				Time.timeScale = 1f;
				debug_mode = false;				
				last_unlocked_level = 1;
				level_stars = null;
				load_level(0);
			}
		}
	}
	
	/// <summary>
	/// The caller passes level_aux as level, and the body reads both; levels beyond total_levels
	/// leave an empty slot.
	/// </summary>
	private void draw_level_select(int level, int cursorx, int cursory, int level_width, int level_height)
	{
		if (level <= total_levels)
		{			
			// The last played level's highlight takes precedence over the locked background.
			if (level_aux == last_current_level)
			{
				guiSkin.box.normal.background = active_level_background;
			}
			else if (level_aux > last_unlocked_level)
			{
				guiSkin.box.normal.background = level_background_locked;
			}
			else
			{
				guiSkin.box.normal.background = level_background;
			}
			GUI.Box(new Rect(cursorx, cursory, level_width, level_height), string.Empty);
					
			// The normal background is restored so that later boxes are not drawn with the
			// highlight or lock texture.
			guiSkin.box.normal.background = level_background;
			GUI.Label(new Rect(cursorx, cursory - heightp(2), level_width, level_height), string.Empty + level_aux);
			if (GUI.Button(new Rect(cursorx, cursory, level_width, level_height), string.Empty))
			{
				select_level(level_aux);
			}
			if (level_aux > last_unlocked_level)
			{
				GUI.DrawTexture(new Rect(cursorx, cursory, widthp(5), widthp(5)), icon_lock);
			}
			else
			{
				// The stars of level n are stored at index n − 1.
				stars_aux = level_stars[level - 1];
			}

			draw_level_stars(stars_aux, cursorx, cursory, level_width, level_height);
		}
	}
	
	/// <summary>
	/// The stars fill the middle 60% of the tile in three equal squares below its centre: a
	/// 120-pixel tile gives a margin of 24 and stars of 24.
	/// </summary>
	private void draw_level_stars(int num_stars, int cursorx, int cursory, int level_width, int level_height)
	{
		int star_width = 60 * level_width / 100;
		int star_left_margin = 20 * level_width / 100;
		int star_size = star_width / 3;

		Texture2D star1;
		Texture2D star2;
		Texture2D star3;
		
		if (num_stars == 3)
		{
			star1 = icon_star_on;
			star2 = icon_star_on;
			star3 = icon_star_on;
		}
		else if (num_stars == 2)
		{
			star1 = icon_star_on;
			star2 = icon_star_on;
			star3 = icon_star_off;
		}
		else if (num_stars == 1)
		{
			star1 = icon_star_on;
			star2 = icon_star_off;
			star3 = icon_star_off;
		}
		else
		{
			star1 = icon_star_off;
			star2 = icon_star_off;
			star3 = icon_star_off;
		}
		GUI.DrawTexture(new Rect(cursorx + star_left_margin, cursory + heightp(5) + level_height / 2, star_size, star_size), star1);
		GUI.DrawTexture(new Rect(cursorx + star_left_margin + star_size, cursory + heightp(5) + level_height / 2, star_size, star_size), star2);
		GUI.DrawTexture(new Rect(cursorx + star_left_margin + star_size * 2, cursory + heightp(5) + level_height / 2, star_size, star_size), star3);
	}
	
	private void check_secret_code()
	{
		// The digits only accumulate, so a wrong tap prevents a match until Credits is opened
		// again from the menu and clears the string.
		if (secret_code == "12341234")
		{
			debug_mode = true;
		}
	}
	
	/// <summary>
	/// Debug mode always allows the laser; otherwise it is refused from level 80 on, allowed when
	/// never used, and else allowed only once more than 24 hours have passed.
	/// </summary>
	private bool can_atomic_shoot()
	{
		if (debug_mode)
		{
			return true;
		}
		
		if (current_level >= 80)
		{
			return false;
		}
				
		if (ts_atomic == 0)
		{
			return true;
		}
		
		// Local time is compared with the stored local time; exactly 24 hours is still too soon,
		// since the comparison is strict.
		System.DateTime time_now = System.DateTime.Now;		
		System.DateTime time_original = System.DateTime.FromBinary(ts_atomic);		
		System.TimeSpan time_diff = time_now.Subtract(time_original);
		System.TimeSpan time_mark = new System.TimeSpan(24, 0, 0);	
		if (System.TimeSpan.Compare(time_diff, time_mark) > 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Every robot is replaced by the effect and removed at once, and shots go to 0 so that Update
	/// ends the level on its next check and scores it with no shots left.
	/// </summary>
	private void atomic_shoot()
	{
		shoots_remaining = 0;
				
		GameObject[] robots = GameObject.FindGameObjectsWithTag("Robot");
		foreach (GameObject robot in robots)
		{
			Instantiate(atomic_effect, robot.transform.position, robot.transform.rotation);
			notify_robot_destroyed(robot.name);
			Destroy(robot);
		}
		
		audio.PlayOneShot(sound_atomic);

		// The time of use is saved at once, so the 24-hour wait survives a restart of the game.
		ts_atomic = System.DateTime.Now.ToBinary();
		PlayerPrefs.SetString("ts_atomic", ts_atomic + "");
	}
	
	/// <summary>
	/// Sums the best stars of every level; used by the star gates and the grid header.
	/// </summary>
	private int total_stars()
	{
		int total_stars = 0;
		for (int i = 0; i < level_stars.Length; i++)
		{
			total_stars += level_stars[i];
		}
		return total_stars;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (Input.GetKeyDown (KeyCode.S))
		{
			// Saves a screenshot at twice the screen resolution.
			Application.CaptureScreenshot("screenshot.png", 2);
		}
		
		// Outside playable levels (menu, ending, first launch) no end condition is checked.
		if (current_level <= 0 || current_level > total_levels)
		{
			return;
		}
		
		if (!level_started)
		{
			return;
		}
		
		// The tagged robots are counted at most every half second instead of every frame.
		if (Time.time - ts_check_robots > 0.5f)
		{
			robots_remaining = GameObject.FindGameObjectsWithTag("Robot").Length;
			ts_check_robots = Time.time;

			// The first time the robots are gone or the shots are used up, the time is stamped,
			// and it is not moved by later checks.
			if ((robots_remaining <= 0) || (shoots_remaining <= 0))
			{
				if (ts_finished == 0)
				{
					ts_finished = Time.time;
				}
			}
		}
		
		// The result is decided 2 seconds of game time after the stamp, so a last shot can still
		// finish the robots; Time.time stops while timeScale is 0, so a pause stretches this wait.
		if ((ts_finished != 0) && (Time.time - ts_finished >= 2))
		{
			ts_finished = 0;
			// A level with robots left becomes a loss, even after every shot is used.
			if (robots_remaining == 0)
			{
				audio.PlayOneShot(sound_completed);
				
				// Example: with stars_3 = 5 and stars_2 = 2, finishing with 3 shots left gives 2
				// stars, and finishing with 1 shot left gives 1 star.
				if (shoots_remaining >= stars_3)
				{
					completed_stars = 3;
				}
				else if (shoots_remaining >= stars_2)
				{
					completed_stars = 2;
				}
				else
				{
					completed_stars = 1;
				}
				
				// Only an improvement is stored, so replaying never lowers a level's best.
				if (level_stars[current_level - 1] < completed_stars)
				{
					level_stars[current_level - 1] = completed_stars;
				}

				saveGame();
				// Saved before the unlock is recomputed, so the next level opens right away in the
				// grid.
				update_last_unlocked_level();
								
				screen_id = GUIScreens.screen.Completed;
				// Time freezes under the completion screen; its buttons restore it.
				Time.timeScale = 0f;
			}
			else
			{
				screen_id = GUIScreens.screen.Failed;
			}
		}

		// Keypad 1 and 2 hide and show the GUI, and 3 and 4 freeze and restore time, in any
		// playable level.
		if (Input.GetKey(KeyCode.Keypad1))
		{
			hide_gui = true;
		}
		else if (Input.GetKey(KeyCode.Keypad2))
		{
			hide_gui = false;
		}

		if (Input.GetKey(KeyCode.Keypad3))
		{
			Time.timeScale = 0f;
		}
		else if (Input.GetKey(KeyCode.Keypad4))
		{
			Time.timeScale = 1f;
		}
	}

	private static bool is_level_playable()
	{
		// True only for 1..total_levels, so the menu, the ending and first launch are not
		// playable.
		if ((current_level >= 1) && (current_level <= total_levels))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// The object that the joystick moves, and its height at the level's start, which every move
	/// keeps.
	/// </summary>
	private static GameObject chase;
	private static Vector3 chase_ini_pos;

	/// <summary>
	/// Event wiring follows the same condition as the joystick's survival in Start, and OnDisable
	/// and OnDestroy unwire in any level; "Chase" must exist in every playable scene.
	/// </summary>
	private void OnEnable()
	{
		// OnEnable runs before Start, so it depends on load_level having already set current_level
		// for the new scene.
		if (is_level_playable())
		{
			chase = GameObject.Find("Chase");
			// The starting height is stored so that joystick moves stay in a horizontal plane.
			chase_ini_pos = chase.transform.position;
			
			EasyJoystick.On_JoystickTouchStart += On_JoystickTouchStart;
			EasyJoystick.On_JoystickMoveStart += On_JoystickMoveStart;
			EasyJoystick.On_JoystickMove += On_JoystickMove;
			EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
			EasyJoystick.On_JoystickTouchUp += On_JoystickTouchUp;
			
			EasyJoystick.On_JoystickTap += On_JoystickTap;
			EasyJoystick.On_JoystickDoubleTap += On_JoystickDoubleTap;
		}
	}
	private void OnDisable()
	{
		// Whatever the level, as in OnDestroy.
		{
			//Remove Finger Up/Down subscription
			EasyJoystick.On_JoystickTouchStart -= On_JoystickTouchStart;
			EasyJoystick.On_JoystickMoveStart -= On_JoystickMoveStart;
			EasyJoystick.On_JoystickMove -= On_JoystickMove;
			EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
			EasyJoystick.On_JoystickTouchUp -= On_JoystickTouchUp;
			
			//Remove many Tap subscription
			EasyJoystick.On_JoystickTap -= On_JoystickTap;
			EasyJoystick.On_JoystickDoubleTap -= On_JoystickDoubleTap;
		}
	}
	private void OnDestroy()
	{
		// Whatever the level: the level may have switched before this runs, and removing a
		// handler that is not there is harmless.
		{
			//Remove Finger Up/Down subscription
			EasyJoystick.On_JoystickTouchStart -= On_JoystickTouchStart;
			EasyJoystick.On_JoystickMoveStart -= On_JoystickMoveStart;
			EasyJoystick.On_JoystickMove -= On_JoystickMove;
			EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
			EasyJoystick.On_JoystickTouchUp -= On_JoystickTouchUp;
			
			//Remove many Tap subscription
			EasyJoystick.On_JoystickTap -= On_JoystickTap;
			EasyJoystick.On_JoystickDoubleTap -= On_JoystickDoubleTap;
		}
	}
	void On_JoystickDoubleTap(MovingJoystick move) {
		
	}
	void On_JoystickTap(MovingJoystick move) {
		
	}
	/// <summary>
	/// Camera control returns only when the finger leaves the joystick, having been turned off at
	/// touch start, at move start and on each move.
	/// </summary>
	void On_JoystickTouchUp(MovingJoystick move) {
		cam_motion.enabled = true;
	}
	void On_JoystickMoveEnd(MovingJoystick move) {

	}
	void On_JoystickMove(MovingJoystick move)
	{
		cam_motion.enabled = false;
		
		if (Time.timeScale > 0)
		{
			// Each move event steps a third of the axis values along Chase's own right and forward
			// axes: an axis of (0, 1.5) moves it 0.5 units forward.
			Vector3 chase_new_pos = chase.transform.position + (move.joystickAxis.x / 3) * chase.transform.right + (move.joystickAxis.y / 3) * chase.transform.forward;
			chase_new_pos = new Vector3(chase_new_pos.x, chase_ini_pos.y, chase_new_pos.z);
			
			// A step that would land 80 units or more from the world origin is dropped, which
			// keeps Chase inside that circle.
			if (Vector3.Distance(chase_new_pos, Vector3.zero) < 80)
			{
				chase.transform.position = chase_new_pos;
			}			
		}
	}
	void On_JoystickMoveStart(MovingJoystick move) {
		cam_motion.enabled = false;
	}
	void On_JoystickTouchStart(MovingJoystick move) {
		cam_motion.enabled = false;
	}
}
