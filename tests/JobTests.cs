/*
 * Plays whole jobs of the game end to end. Each test builds a command script from Session's
 * constants and helpers, runs it in a fresh Session and checks the text the game prints or the
 * saved prefs file. Screen points of the 1280 by 720 layout pick buttons, "look" prints what is
 * drawn, and "where" prints one coordinate line per object, which positions collects in order.
 * Runs that reuse one Session share its directory, so a later run sees what an earlier one saved;
 * otherwise tests share nothing, since each Session is its own process and directory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// One test a job of the game, played through the start as a player would.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Keeps, in output order, each whole line made of three two-decimal numbers or the word none,
	/// which is the shape of a where answer. The ^ and $ anchors under Multiline skip numbers
	/// inside longer lines such as the "50.00 FPS" box. Indexing the result by where-call order
	/// holds only while no other printed line has that exact shape.
	/// </summary>
	private static List<string> positions(string output)
	{
		return Regex.Matches(output, @"^(-?\d+\.\d\d -?\d+\.\d\d -?\d+\.\d\d|none)$", RegexOptions.Multiline).Select(m => m.Value).ToList();
	}

	/// <summary>
	/// Parses with the invariant culture so the decimal point is read alike under any culture of
	/// the test process; the game's own language is set separately per run.
	/// </summary>
	private static float[] xyz(string position)
	{
		return position.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
	}

	[Fact]
	public void First_boot_loads_the_menu_of_the_10_level_edition()
	{
		// With no prefs file written, the third of the four bottom-row labels reads Full version;
		// saved progress past level 10 turns it into No ads.
		string output = new Session().run(Session.boot + "look\n");

		Assert.Contains("Label 0,648,320,72 Play\n", output);
		Assert.Contains("Label 640,648,320,72 Full version\n", output);
		Assert.Contains("Label 320,648,320,72 Credits\n", output);
		Assert.Contains("Label 960,648,320,72 Quit\n", output);
	}

	[Fact]
	public void Level_picker_shows_tiles_locks_stars_and_pages_by_ten()
	{
		// Stars 3, 2 and 1 for levels 1 to 3 and 1 for level 10 add up to the 7 in the star label,
		// and make level 11 the first open level. Page two therefore locks levels 12 to 20, the 9
		// counted, and page one is fully open in both looks. The click at 65 379 must bring page
		// one back, since tile 1 is drawn again after tile 11, and 640 653 must end on the main
		// menu.
		string output = new Session("level_stars=3,2,1,0,0,0,0,0,0,1").run(Session.picker + "look\n" + Session.forward + "wait 0.1\nlook\nclick 65 379\nwait 0.1\nlook\nclick 640 653\nwait 0.1\nlook\n");

		int first_page = output.IndexOf("Label 134,175,192,192 1\n");
		int second_page = output.IndexOf("Label 134,175,192,192 11\n");
		Assert.InRange(first_page, 0, second_page);
		Assert.True(output.LastIndexOf("Label 134,175,192,192 1\n") > second_page);
		// x 248 falls inside tile 1 (134 to 326) and is lit for its 3 stars; 414 and 452 fall
		// inside tile 2 and show its 2 stars as on, then off.
		Assert.Contains("DrawTexture 248,321,38,38 icon_star_on\n", output);
		Assert.Contains("DrawTexture 414,321,38,38 icon_star_on\nDrawTexture 452,321,38,38 icon_star_off\n", output);
		Assert.Contains("Label 1152,0,256,72 7\n", output);
		Assert.Equal(9, Session.count(output, "icon_lock"));
		Assert.True(output.LastIndexOf("Label 0,648,320,72 Play\n") > second_page);
	}

	[Fact]
	public void Picking_refuses_a_locked_level_and_a_gated_one_without_the_stars()
	{
		// 434 285 is the second tile of the top row, level 2, which is locked with no prefs; the
		// where answer none shows that no level was loaded.
		string locked = new Session().run(Session.picker + "click 434 285\nwait 0.1\nlook\nwhere Robot01\n");
		// Ten levels at 1 star give 10 stars. Level 11, the first tile after one page forward,
		// asks for 24, which is 80 percent of the 30 possible over levels 1 to 10.
		string gated = new Session(Session.stars(10, 1)).run(Session.picker + Session.forward + "wait 0.1\nclick 230 285\nwait 0.1\nlook\nwhere Robot01\n");

		Assert.Contains("sound: sound_forbidden\n", locked);
		Assert.Contains("Label 384,0,512,72 Select level\n", locked);
		Assert.EndsWith("none\n", locked);
		Assert.Contains("Label 384,0,512,72 Not enough stars\n", gated);
		Assert.Contains("You need at least 24 stars\\nin the previous levels\\nto proceed.", gated);
		Assert.EndsWith("none\n", gated);
	}

	[Fact]
	public void Playing_a_level_shows_its_tip_with_time_frozen_then_the_HUD()
	{
		string output = new Session().run(Session.level1 + "look\nwhere Comet\nwait 1\nwhere Comet\n" + Session.tip_ok + "look\n");

		Assert.Contains("sound: sound_hint\nBox 256,144,768,432 Shoot (double tap)\\nthe blue robot\\nto destroy it\n", output);
		// Two where Comet answers a second apart match, so time stands still while the tip box is
		// up.
		List<string> comet = positions(output);
		Assert.Equal(comet[0], comet[1]);
		// The HUD starts at 2 and 10; in the double-click test, two laser sounds and one explosion
		// take these to 1 and 8.
		Assert.Contains("Label 181,36,106,106 2\n", output);
		Assert.Contains("Label 429,36,106,106 10\n", output);
	}

	[Fact]
	public void A_double_click_shoots_along_the_ray_destroying_robot_and_crosshairs()
	{
		// The first double click at the screen centre hits nothing: its shot is at 0 0 3.44 half a
		// second on and gone three seconds later. shoot_robot(10, 1) then double-clicks at x
		// round(640 + 1870.6 / 20) = round(733.53) = 734, on Robot01.
		string output = new Session().run(Session.level1 + Session.tip_ok + "wait 1\nclick 640 360\nclick 640 360\nwait 0.5\nwhere Shoot(Clone)\nwait 3\nwhere Shoot(Clone)\n"
			+ Session.shoot_robot(10, 1) + "where Robot01\nwhere Crosshair01\nwhere Crosshair02\nwhere Crosshairs\nwhere Robot02\nlook\n");

		// Robot01 and both single crosshairs answer none, while Crosshairs and Robot02 stay at 3 0
		// 10 and -3 0 10.
		Assert.Equal(new[] { "0.00 0.00 3.44", "none", "none", "none", "none", "3.00 0.00 10.00", "-3.00 0.00 10.00" }, positions(output));
		Assert.Equal(2, Session.count(output, "sound: s_laser\n"));
		Assert.Equal(1, Session.count(output, "sound: s_robot_explosion\n"));
		Assert.Contains("Label 181,36,106,106 1\n", output);
		Assert.Contains("Label 429,36,106,106 8\n", output);
	}

	[Fact]
	public void Finishing_a_level_shows_its_stars_saves_them_and_unlocks_the_next()
	{
		Session session = new Session();
		// Each robot falls to one double click, at x 734 for side 1 and round(640 - 93.53) = 546
		// for side -1.
		string output = session.run(Session.level1 + Session.tip_ok + Session.shoot_robot(10, 1) + Session.shoot_robot(10, -1) + "wait 3\nlook\n" + Session.completed_menu + "look\n");

		Assert.Contains("sound: sound_completed\n", output);
		Assert.Contains("Label 256,237,768,360 Level complete\nDrawTexture 524,252,76,76 icon_star_on\nDrawTexture 600,252,76,76 icon_star_on\nDrawTexture 676,252,76,76 icon_star_off\n", output);
		Assert.StartsWith("2,0,0,", session.pref("level_stars"));
		// With level 1 starred, level 2 opens, and the 8 locks counted are levels 3 to 10.
		Assert.Equal(8, Session.count(output, "icon_lock"));
	}

	[Fact]
	public void In_level_buttons_pause_mute_restart_and_exit_to_the_picker()
	{
		// 1071 89 pauses, and the tip's OK point 640 576 resumes. 940 89 mutes, and a second press
		// unmutes. 678 89 asks to restart, and 481 576 confirms, so the tip plays again. 1202 89
		// asks to exit, and 481 576 confirms.
		string output = new Session().run(Session.level1 + Session.tip_ok
			+ "click 1071 89\nwait 0.1\nlook\nwhere Comet\nwait 1\nwhere Comet\nclick 640 576\nwait 0.1\n"
			+ "click 940 89\nwait 0.1\nlook\nclick 940 89\n"
			+ "click 678 89\nwait 0.1\nlook\nclick 481 576\nwait 0.1\n" + Session.tip_ok
			+ "click 1202 89\nwait 0.1\nlook\nclick 481 576\nwait 0.1\nlook\n");

		Assert.Contains("Box 256,144,768,432 Game paused\n", output);
		List<string> comet = positions(output);
		Assert.Equal(comet[0], comet[1]);
		Assert.Contains("DrawTexture 887,36,106,106 icon_sound_off\n", output);
		Assert.Contains("Box 256,144,768,432 Restart level?\n", output);
		// The two hint sounds come from the level's first start and the confirmed restart.
		Assert.Equal(2, Session.count(output, "sound: sound_hint\n"));
		Assert.Contains("Box 256,144,768,432 Exit to main menu?\n", output);
		Assert.True(output.LastIndexOf("Label 384,0,512,72 Select level\n") > output.IndexOf("Exit to main menu?"));
	}

	[Fact]
	public void The_laser_destroys_every_robot_then_refuses_within_24_hours()
	{
		Session session = new Session();
		// 809 89 opens the laser question and 481 576 confirms; both robots then answer none.
		string first = session.run(Session.level1 + Session.tip_ok + Session.laser + "look\nclick 481 576\nwait 3\nlook\nwhere Robot01\nwhere Robot02\n");
		// The same Session means the same directory, so this run reads the ts_atomic the first run
		// saved and refuses the laser.
		string again = session.run(Session.level1 + Session.tip_ok + Session.laser + "look\n");

		Assert.Contains("each 24 hours.\\n\\nShoot laser now?\n", first);
		Assert.Contains("sound: sound_atomic\n", first);
		// 524 on and 600 off: a level won by the laser earns one star.
		Assert.Contains("Level complete\nDrawTexture 524,252,76,76 icon_star_on\nDrawTexture 600,252,76,76 icon_star_off\n", first);
		Assert.EndsWith("none\nnone\n", first);
		Assert.NotEqual("0", session.pref("ts_atomic"));
		Assert.Contains("Box 256,144,768,432 The dark matter laser can\\nbe used only once\\neach 24 hours.\n", again);
		Assert.DoesNotContain("Shoot laser now?", again);
	}

	[Fact]
	public void Camera_turns_on_a_drag_keys_move_Chase_and_the_menu_flies_the_pivots()
	{
		// After each key and 1.1 s of waiting, Chase has moved by 5: W to z 5, S back, D to x 5, A
		// back. Drags to the right swing the camera around the origin at distance 10, since 9.85²
		// + 1.74² ≈ 100.
		string output = new Session().run(Session.level1 + Session.tip_ok
			+ "key W\nwait 1.1\nwhere Chase\nkey S\nwait 1.1\nwhere Chase\nkey D\nwait 1.1\nwhere Chase\nkey A\nwait 1.1\nwhere Chase\n"
			+ "drag 640 300 840 300\nwait 1\nwhere Main Camera\ndrag 640 300 1040 300\nwait 1\nwhere Main Camera\ndrag 1040 300 640 300\nwait 1\nwhere Main Camera\n");
		// A fresh Session is left 9 s on the menu; its camera must then sit near x 0, at y 5 and z
		// 20.
		float[] menu = xyz(positions(new Session().run(Session.boot + "wait 9\nwhere Main Camera\n"))[0]);

		Assert.Equal(new[] { "0.00 0.00 5.00", "0.00 0.00 0.00", "5.00 0.00 0.00", "0.00 0.00 0.00", "-9.85 0.00 -1.74", "9.85 0.00 -1.74", "-9.85 0.00 -1.74" }, positions(output));
		// Exactly one screenshot line, at 2x, is expected in the whole run.
		Assert.Equal(1, Session.count(output, "screenshot: screenshot.png at 2x\n"));
		Assert.InRange(menu[0], -0.5f, 0.5f);
		Assert.Equal(new[] { 5f, 20f }, menu.Skip(1));
	}

	[Fact]
	public void Joystick_moves_Chase_and_holds_the_camera_still()
	{
		string move = "drag 153.6 576 153.6 476\nwait 0.5\nwhere Chase\n";
		// The drag pushes the on-screen stick up 100 px from 153.6 576 for half a second. Chase
		// reaches z 1.43 and the camera -8.57, exactly 10 behind it. Exiting and playing level 1
		// again resets Chase, as the same drag ends at 1.43 once more.
		string output = new Session().run(Session.level1 + Session.tip_ok + move + "where Main Camera\nclick 1202 89\nclick 481 576\nwait 0.1\nclick 230 285\nwait 0.1\n" + Session.tip_ok + move);

		Assert.Equal(new[] { "0.00 0.00 1.43", "0.00 0.00 -8.57", "0.00 0.00 1.43" }, positions(output));
	}

	[Fact]
	public void Comet_orbits_the_platform_loops_the_stars_follow_and_the_backdrop_stands()
	{
		string output = new Session().run(Session.level1 + Session.tip_ok
			+ "where Comet\nwhere Platform\nwhere Stars\nwhere Main Camera\nwhere space_scene_1(Clone)\nwhere space_scene_2(Clone)\nwait 3\nwhere Comet\nwait 0.5\nwhere Platform\n");

		// at holds Comet, Platform, Stars, Main Camera, both backdrops, then Comet 3 s later and
		// Platform 0.5 s after that.
		List<string> at = positions(output);
		float[] comet = xyz(at[0]);
		float[] turned = xyz(at[6]);
		// The comet's later x equals its earlier z, and its later z is its earlier x negated: a
		// quarter turn about the vertical axis in 3 s, after which its height is 10.
		Assert.Equal(comet[2], turned[0], 1);
		Assert.Equal(-comet[0], turned[2], 1);
		Assert.Equal(10f, turned[1]);
		Assert.Equal(xyz(at[1])[0], -xyz(at[7])[0], 1);
		// Stars and camera share 0 0 -10; level 1 has backdrop 1 at the origin and no backdrop 2.
		Assert.Equal(new[] { "0.00 0.00 -10.00", "0.00 0.00 -10.00", "0.00 0.00 0.00", "none" }, at.Skip(2).Take(4));
	}

	[Fact]
	public void Next_after_level_100_plays_the_ending_and_returns_to_the_menu()
	{
		// Nine pages forward reach levels 91 to 100, and 1046 492, the last tile of a page, is
		// level 100. Its robots are shot for distance 30, side 1 at round(640 + 1870.6 / 40) =
		// 687.
		string output = new Session(Session.stars(99, 3)).run(Session.picker + string.Concat(Enumerable.Repeat(Session.forward, 9)) + "wait 0.1\nclick 1046 492\nwait 0.1\n" + Session.tip_ok
			+ Session.shoot_robot(30, 1) + Session.shoot_robot(30, -1) + "wait 3\n" + Session.completed_next
			+ "wait 3\nlook\nwait 6\nlook\nwait 6\nlook\nwait 6\nlook\nclick 640 557\nwait 0.1\nlook\n");

		int[] order = new[] { "Congratulations!\\nAll robots have been destroyed.", "The galaxy is safe again.", "Now you can return home as a hero.", "THE END\nDrawTexture 587,504,106,106 icon_menu", "Label 0,648,320,72 Play" }.Select(text => output.IndexOf(text)).ToArray();
		Assert.True(order[0] > 0);
		// order[0] above 0, together with a sorted order, proves that every text was found, none
		// at -1, and that they appear in this sequence.
		Assert.Equal(order.OrderBy(i => i), order);
	}

	[Fact]
	public void Credits_taps_turn_on_debug_mode_with_its_icon_FPS_and_screen()
	{
		Session session = new Session();
		string taps = string.Concat(Enumerable.Repeat("click 100 100\nclick 1100 100\nclick 100 600\nclick 1100 600\n", 2));
		// 480 684 opens the credits. After two rounds of corner taps and 0.6 s the debug icon is
		// drawn; 1227 667 is its centre, and 640 72 presses the 1 Stars button. picker without its
		// boot wait then continues from the screen already up.
		string output = session.run(Session.boot + "click 480 684\nwait 0.1\nlook\n" + taps + "wait 0.6\nlook\nclick 1227 667\nwait 0.1\nlook\nclick 640 72\nwait 0.1\n" + Session.picker.Substring(Session.boot.Length)
			+ "look\nclick 230 285\nwait 0.1\n" + Session.tip_ok + "wait 0.5\nlook\n");

		Assert.Contains("\\nDesign, programming and testing:\\nJordan Pell\\n", output);
		Assert.Contains("DrawTexture 1174,614,106,106 icon_debug\n", output);
		Assert.Contains("Box 896,663,256,57 50.00 FPS\n", output);
		Assert.Contains("Button 0,0,256,144 Reset Player Prefs\nButton 256,0,256,144 Reset stars\nButton 512,0,256,144 1 Stars\n", output);
		Assert.Contains("Button 0,144,256,144 Ending sequence\nButton 256,144,256,144 Reset laser\nButton 512,144,256,144 Half game, 1 star\n", output);
		Assert.Contains("Button 534,614,106,106 icon_ok\nButton 693,614,106,106 icon_cancel\n", output);
		int pressed = output.IndexOf("1 Stars\n");
		// The search starts at the first drawing of the 1 Stars button, so the banners-hidden line
		// must fall between that and the picker title.
		Assert.InRange(output.IndexOf("ads: banners hidden\n", pressed), pressed, output.IndexOf("Select level\n"));
		Assert.Contains("Label 1152,0,256,72 10\n", output);
		Assert.DoesNotContain("NaN FPS", output);
	}

	[Fact]
	public void Saved_progress_past_level_10_makes_the_ad_edition_with_its_store_and_ads()
	{
		string restart = Session.level1 + Session.tip_ok + "click 678 89\nwait 0.1\nclick 481 576\nwait 0.1\n";
		// Ten starred levels pass the 10-level cap, so the third menu button reads No ads. 800 684
		// presses it, 481 576 and 799 576 answer the dialogs, and level 1 is then restarted.
		string desktop = new Session(Session.stars(10, 1)).run(Session.boot + "look\nclick 800 684\nwait 0.1\nlook\nclick 481 576\nclick 799 576\n" + restart);
		// The Android argument goes after the dll on the dotnet command line; this run must start
		// the ad service session and show exactly one fullscreen ad.
		string android = new Session(Session.stars(10, 1)).run(restart, "Android");

		Assert.Contains("Label 640,648,320,72 No ads\n", desktop);
		Assert.Contains("Box 256,144,768,432 Buy the pro version to remove\\nads", desktop);
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=", desktop);
		Assert.Contains("Muestra anuncio... 3\n", desktop);
		Assert.Contains("ads: RevMob session started for ", android);
		Assert.Equal(1, Session.count(android, "ads: fullscreen ad shows\n"));
	}

	[Fact]
	public void Spanish_system_language_takes_the_texts_from_the_table()
	{
		// level1 without its boot wait plays on from the menu already shown; LANG es_ES.UTF-8
		// picks the Spanish texts.
		string output = new Session().run(Session.boot + "look\n" + Session.level1.Substring(Session.boot.Length) + "look\n", language: "es_ES.UTF-8");

		Assert.Contains("Label 0,648,320,72 Jugar\n", output);
		Assert.Contains("Box 256,144,768,432 Dispara (doble toque)\\nal robot azul\\npara destruirlo\n", output);
	}

	[Fact]
	public void Quit_asks_first_and_OK_ends_the_program()
	{
		string output = new Session().run(Session.boot + "click 1120 684\nwait 0.1\nlook\nclick 799 576\nwait 0.1\nlook\nclick 1120 684\nclick 481 576\nwait 0.1\nlook\nwhere Chase\n");

		Assert.Contains("Box 256,144,768,432 Do you really\\nwant to quit?\n", output);
		Assert.True(output.LastIndexOf("Label 0,648,320,72 Play\n") > output.IndexOf("want to quit?"));
		// After OK the process has ended, so where Chase gets no answer, not even none, and
		// positions is empty.
		Assert.Empty(positions(output));
	}

	[Fact]
	public void Keypad_hides_and_shows_the_GUI_and_stops_and_restarts_time()
	{
		string output = new Session().run(Session.level1 + Session.tip_ok + "key Keypad1\nlook\nkey Keypad2\nlook\nkey Keypad3\nwhere Comet\nwait 1\nwhere Comet\nkey Keypad4\nwait 1\nwhere Comet\n");

		// Of the two looks, only one is taken before Keypad1 hides the GUI, so the robot icon is
		// counted once.
		Assert.Equal(1, Session.count(output, "icon_robot"));
		List<string> comet = positions(output);
		Assert.Equal(comet[0], comet[1]);
		Assert.NotEqual(comet[1], comet[2]);
	}
}
