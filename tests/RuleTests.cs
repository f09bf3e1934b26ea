/*
 * Checks single rules of the game. Most tests write a prefs file to set saved progress, play a
 * short script, and read the output or level_stars back; the Theories run one script over several
 * cases. The zoom and localizer tests call CameraMotion and Localizer inside the test process,
 * setting the static distance and the process-wide LANG, and both stay set for that process.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>
/// The rules the jobs rest on: scoring, unlocking, the star gate, the edition's cap, the laser's
/// wait, saved values that do not parse, the camera's limits and the texts.
/// </summary>
public class RuleTests
{
	[Theory]
	[InlineData(0, "3")]
	[InlineData(3, "2")]
	[InlineData(5, "1")]
	public void Stars_come_from_the_shots_left(int wasted, string stars)
	{
		Session session = new Session("level_stars=1,1,1,1");
		// Four starred levels open level 5, the fifth tile at 1046 285. Its robots are shot for
		// distance 35: side 1 at round(640 + 1870.6 / 45) = 682, side -1 at 598.
		session.run(Session.picker + "click 1046 285\nwait 0.1\n" + Session.waste_shots(wasted) + Session.shoot_robot(35, 1) + Session.shoot_robot(35, -1) + "wait 3\n");

		// Index 4 is level 5: 0 wasted shots give 3 stars, 3 give 2, and 5 give 1.
		Assert.Equal(stars, session.pref("level_stars").Split(',')[4]);
	}

	[Fact]
	public void A_worse_replay_keeps_the_better_score()
	{
		Session session = new Session("level_stars=3");
		string output = session.run(Session.level1 + Session.tip_ok + Session.shoot_robot(10, 1) + Session.shoot_robot(10, -1) + "wait 3\nlook\n");

		// The replay earns 2 stars, yet level 1 keeps its saved 3.
		Assert.Contains("DrawTexture 600,252,76,76 icon_star_on\nDrawTexture 676,252,76,76 icon_star_off\n", output);
		Assert.StartsWith("3,0,", session.pref("level_stars"));
	}

	[Fact]
	public void No_shots_left_with_a_robot_standing_fails_the_level()
	{
		// waste_shots(10) sends 11 clicks and spends all 10 of level 1's shots without a hit.
		string output = new Session().run(Session.level1 + Session.tip_ok + Session.waste_shots(10) + "wait 3\nlook\n");

		Assert.Contains("Box 256,144,768,432 Level failed, try again\n", output);
		Assert.DoesNotContain("Level complete", output);
	}

	[Fact]
	public void The_unlock_frontier_follows_the_highest_starred_level()
	{
		string output = new Session("level_stars=0,0,0,0,2").run(Session.picker + "look\n");

		// Level 5 is the highest starred, so levels 1 to 6 are open, zero-star ones included, and
		// 7 to 10 carry the 4 locks; 338 396 is level 7, and 134 396 is level 6.
		Assert.Equal(4, Session.count(output, "icon_lock"));
		Assert.Contains("DrawTexture 338,396,64,64 icon_lock\n", output);
		Assert.DoesNotContain("DrawTexture 134,396,64,64 icon_lock\n", output);
	}

	[Theory]
	[InlineData("3,3,3,3,3,3,3,2,2,2,2,2,2,2,2,2,2,2,2,2", 2, "230 285", "You need at least 48 stars")]
	[InlineData("3,3,3,3,3,3,3,3,2,2,2,2,2,2,2,2,2,2,2,2", 2, "230 285", "3.00 0.00 10.00")]
	[InlineData("0,0,0,0,0,0,0,0,0,1,1", 1, "434 285", "3.00 0.00 10.00")]
	public void Only_levels_11_21_and_on_need_80_percent_of_the_earlier_stars(string stars, int pages, string tile, string shown)
	{
		// Level 21 needs 80 percent of 60, which is 48. Seven threes and thirteen twos make 47 and
		// are refused; eight threes and twelve twos make 48 and load the level. The third case
		// opens level 12 with only 2 earlier stars.
		string output = new Session("level_stars=" + stars).run(Session.picker + string.Concat(Enumerable.Repeat(Session.forward, pages)) + "wait 0.1\nclick " + tile + "\nwait 0.1\nlook\nwhere Robot01\n");

		Assert.Contains(shown, output);
	}

	[Fact]
	public void The_10_level_edition_sells_past_its_cap_until_level_10_has_stars()
	{
		Session session = new Session(Session.stars(9, 1));
		// Level 10 is the tenth tile at 1046 492; completing it offers the store instead of level
		// 11, and the picker draws no forward arrow.
		string free = session.run(Session.picker + "look\nclick 1046 492\nwait 0.1\n" + Session.shoot_robot(20, 1) + Session.shoot_robot(20, -1) + "wait 3\n" + Session.completed_next + "look\n");
		// The next start in the same directory sees level 10 starred and shows the ad edition's No
		// ads button.
		string next_start = session.run(Session.boot + "look\n");

		Assert.DoesNotContain("DrawTexture 1162,326,106,106 icon_forward\n", free);
		Assert.Contains("Full version has 100 levels,\\nlots of new elements\\nand unlimited fun!\\n\\nGo to the Play Store now?\n", free);
		Assert.Contains("Label 640,648,320,72 No ads\n", next_start);
	}

	[Fact]
	public void The_laser_serves_again_after_24_hours_and_never_from_level_80_on()
	{
		// ts_atomic holds DateTime.ToBinary of a local time 25 hours back.
		string rested = new Session("ts_atomic=" + DateTime.Now.AddHours(-25).ToBinary()).run(Session.level1 + Session.tip_ok + Session.laser + "look\n");
		string level80 = new Session(Session.stars(79, 3)).run(Session.picker + string.Concat(Enumerable.Repeat(Session.forward, 7)) + "wait 0.1\nclick 1046 492\nwait 0.1\nlook\n" + Session.laser + "look\n");

		Assert.Contains("Shoot laser now?", rested);
		Assert.Contains("DrawTexture 756,36,106,106 icon_explosion_disabled\n", level80);
		Assert.Contains("Box 256,144,768,432 The magnetic field of the\\nnearby star is blocking the laser.\n", level80);
	}

	[Fact]
	public void Saved_values_that_do_not_parse_read_as_0()
	{
		string output = new Session("level_stars=x,2\nts_atomic=soon").run(Session.picker + "look\nclick 230 285\nwait 0.1\n" + Session.tip_ok + Session.laser + "look\n");

		// x reads as 0, so tile 1's first star, at 172, is off, while level 2's 2 stars show. With
		// level 2 the highest starred, levels 4 to 10 give 7 locks, and ts_atomic soon lets the
		// laser fire.
		Assert.Contains("DrawTexture 172,321,38,38 icon_star_off\n", output);
		Assert.Contains("DrawTexture 414,321,38,38 icon_star_on\nDrawTexture 452,321,38,38 icon_star_off\n", output);
		Assert.Equal(7, Session.count(output, "icon_lock"));
		Assert.Contains("Shoot laser now?", output);
	}

	[Fact]
	public void Backdrop_changes_with_the_level_band()
	{
		string output = new Session(Session.stars(19, 3)).run(Session.picker + Session.forward + "wait 0.1\nclick 1046 492\nwait 0.1\nwhere space_scene_2(Clone)\nwhere space_scene_1(Clone)\n");

		// Level 20 has backdrop 2 at the origin and no backdrop 1, the reverse of level 1.
		Assert.EndsWith("0.00 0.00 0.00\nnone\n", output);
	}

	[Fact]
	public void Pitch_is_held_between_minus_10_and_80_degrees()
	{
		string output = new Session().run(Session.level1 + Session.tip_ok + "drag 640 300 640 700\nwait 1\nwhere Main Camera\ndrag 640 600 640 200\nwait 0.5\ndrag 640 600 640 200\nwait 1\nwhere Main Camera\n");

		// A 400 px drag down stops at 80°: 10 × sin 80° ≈ 9.85 up and 10 × cos 80° ≈ 1.74 back.
		// Two drags up stop at -10°: 1.74 below and 9.85 back.
		Assert.EndsWith("0.00 9.85 -1.74\n0.00 -1.74 -9.85\n", output);
	}

	[Fact]
	public void Keys_move_Chase_no_farther_than_100_from_the_camera_start()
	{
		// At 5 per W, nineteen presses would give 95, but the camera starts at z -10, so 100 from
		// it is z 90, where Chase stops.
		string output = new Session().run(Session.level1 + Session.tip_ok + string.Concat(Enumerable.Repeat("key W\nwait 1.05\n", 19)) + "where Chase\n");

		Assert.EndsWith("0.00 0.00 90.00\n", output);
	}

	[Fact]
	public void Zoom_steps_by_5_within_10_and_100()
	{
		CameraMotion motion = new CameraMotion();
		// distance is static and set directly; from 12, one zoom_in lands on 10, not 7, and from
		// 90, two zoom_outs stop at 100.
		CameraMotion.distance = 12f;
		motion.zoom_in();
		Assert.Equal(10f, CameraMotion.distance);
		Assert.False(motion.can_zoom_in());
		CameraMotion.distance = 90f;
		motion.zoom_out();
		motion.zoom_out();
		Assert.Equal(100f, CameraMotion.distance);
		Assert.False(motion.can_zoom_out());
		motion.zoom_in();
		Assert.Equal(95f, CameraMotion.distance);
	}

	[Fact]
	public void Localizer_passes_an_unknown_text_through_unchanged()
	{
		// LANG is read in this test process; text missing from the table comes back as it was.
		Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");

		Assert.Equal("Jugar", Localizer.t("Play"));
		Assert.Equal("Not in the table", Localizer.t("Not in the table"));
	}
}
