using System.Linq;
using System.Net;
using System.Text;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using ITGS.Gaming.Scores;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide player, as Unity is: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Scene.dog is read anew on each use, so the helpers follow whichever dog the latest boot or
	/// replay made.
	/// </summary>
	static Char Dog { get { return Scene.dog; } }
	static string Clip { get { return Dog.animation.playing; } }
	/// <summary>
	/// Lives left, counted as heart objects still active: a run starts with three, and each hit is
	/// seen as one fewer.
	/// </summary>
	static int Hearts { get { return Dog.hearts.Count(h => h.activeSelf); } }

	/// <summary>Boots with the info fetch refused at once (a closed port on this machine as the proxy).</summary>
	static void Boot()
	{
		// This must be set before Scene.Boot, which is where the fetch is made.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
		Scene.Boot(1);
		// A tenth of a second of frames lets level 1 load, as the first test checks through
		// Engine.loadedLevel.
		Engine.Run(0.1f);
	}

	/// <summary>Boots, closes the tutorial and, unless asked for, takes the obstacle out of the level.</summary>
	static void Play(bool obstacles = false)
	{
		Boot();
		// The first two presses step to the third text and the third closes the tutorial, as the
		// tutorial test shows.
		Do("press next", "press next", "press next");
		if (!obstacles)
		{
			Scene.op.canSpawnObstacle = false;
			Scene.op.obstacle.gameObject.SetActive(false);
		}
	}

	static void Do(params string[] commands)
	{
		// Each command must report success, and the command text is the failure message, so a
		// broken step names itself.
		foreach (string c in commands) Assert.True(Scene.Command(c), c);
	}

	[Fact]
	public void Boot_reads_the_served_info_starts_the_banner_and_loads_level_1_with_the_tutorial()
	{
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint when the
		// proxy is set.
		var server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		// Stands in for the proxy for a single connection: it waits for the request, answers with
		// a fixed response and closes.
		Task.Run(() =>
		{
			using (TcpClient client = server.AcceptTcpClient())
			{
				NetworkStream s = client.GetStream();
				// Reading at least one byte only waits for the request to arrive; its content is
				// never looked at.
				s.ReadAtLeast(new byte[8192], 1);
				string body = "[gameName] Test\r\n[versionGoogle]2\r\n[adGOOLE]ca-app-pub-1/2\r\n[smart]yes\r\n[placement]3\r\n";
				// Content-Length uses body.Length, which equals the byte count only because the
				// body is plain ASCII.
				byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
				s.Write(answer, 0, answer.Length);
			}
		});
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		Scene.Boot(1);
		// The log asserts below show the answer was already read while Boot ran, so the listener
		// can be stopped at once.
		server.Stop();
		// Checked before any frame runs, so the loading label still shows 0 %.
		Assert.Equal("LOADING... \n0 %", Scene.init.loadinglabel.text);
		Assert.Contains("AdMob.init ca-app-pub-1/2", Engine.log);
		Assert.Contains("AdMob.createBanner SMART_BANNER TOP_RIGHT", Engine.log);
		Assert.True(Scene.init.oldVersion);
		Engine.Run(0.1f);
		Assert.Equal(1, Engine.loadedLevel);
		Assert.Equal(Scene.op.howToUI.GetComponent<HowTo>().texts[0], Scene.op.howToUI.GetComponent<UILabel>().text);
		// A time scale of 0 means the opening tutorial holds the game paused.
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void Boot_falls_back_to_the_fail_safe_ad_id_when_the_fetch_fails()
	{
		Boot();
		// With the fetch refused, the fail-safe id is used, a different banner is placed, and
		// oldVersion stays false.
		Assert.Contains("AdMob.init ca-app-pub-0000000000000000/1111111111", Engine.log);
		Assert.Contains("AdMob.createBanner BANNER BOTTOM_RIGHT", Engine.log);
		Assert.False(Scene.init.oldVersion);
	}

	[Fact]
	public void The_tutorial_pauses_steps_through_its_texts_and_closes_past_the_last()
	{
		Boot();
		HowTo howTo = Scene.op.howToUI.GetComponent<HowTo>();
		float x = Dog.transform.position.x;
		Do("press next", "press next", "wait 1");
		Assert.Equal(howTo.texts[2], howTo.label.text);
		// The dog has not moved during the one-second wait, because the open tutorial keeps the
		// time scale at 0.
		Assert.Equal(x, Dog.transform.position.x);
		Do("press next");
		Assert.False(Scene.op.howToUI.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void The_dog_walks_then_runs_up_to_max_speed_with_the_camera_ahead_and_the_meter_from_x()
	{
		Play();
		Do("wait 0.2");
		Assert.Equal("walk", Clip);
		Do("wait 4");
		float x = Dog.transform.position.x;
		Assert.Equal("run", Clip);
		Assert.Equal(11, Dog.dust.minEmission);
		Assert.InRange(Dog.rigidbody.velocity.x, 60, Dog.maxSpeed + 1);
		// The camera rig is held 20 units ahead of the dog, compared to three decimal places.
		Assert.Equal(x + 20, Scene.op.transform.position.x, 3);
		// For example, x = 206.5 gives (206.5 - 6) / 10 = 20.05, truncated to 20, so the meter
		// must read "20m".
		Assert.Equal((int)((x - 6) / 10) + "m", Dog.meter.text);
	}

	[Fact]
	public void Up_gives_two_jump_impulses_until_landing_and_down_ducks()
	{
		Play();
		Do("wait 1", "up");
		Assert.Equal("jump", Clip);
		Assert.Equal(Dog.jumpForce, Dog.rigidbody.velocity.y, 3);
		Do("up");
		float second = Dog.rigidbody.velocity.y;
		// More than 1.5 times jumpForce shows the second impulse was added to what remained of the
		// first rather than replacing it.
		Assert.True(second > 1.5f * Dog.jumpForce);
		Do("up");
		// A third press adds nothing, so gravity alone has lowered the vertical speed since the
		// second.
		Assert.True(Dog.rigidbody.velocity.y < second);
		Do("wait 3", "up");
		// After three seconds the dog has landed, and a fresh first jump again sets exactly
		// jumpForce.
		Assert.Equal(Dog.jumpForce, Dog.rigidbody.velocity.y, 3);
		Do("wait 3", "down");
		Assert.Equal("duck", Clip);
		// Ducking shrinks the collider radius, and 0.6 seconds later it is back to 0.065.
		Assert.Equal(0.03f, Dog.collider.radius);
		Do("wait 0.6");
		Assert.Equal(0.065f, Dog.collider.radius);
	}

	[Fact]
	public void On_Android_a_swipe_up_jumps_and_any_other_ducks_and_nothing_counts_while_paused()
	{
		Play();
		Do("wait 1", "swipe 100 300");
		Assert.Equal("jump", Clip);
		Do("wait 2", "swipe 300 300");
		Assert.Equal("duck", Clip);
		Do("wait 2", "escape", "up", "swipe 100 300");
		// firstJumped stays false, so neither the key nor the swipe given while paused made the
		// dog jump.
		Assert.False(Dog.firstJumped);
	}

	[Fact]
	public void An_obstacle_settles_on_the_landscape_hurts_once_in_the_window_and_the_third_hit_ends_the_run()
	{
		Play(true);
		Obstacle obstacle = Scene.op.obstacle;
		obstacle.highMesh.SetActive(true);
		Do("wait 0.1");
		Assert.True(obstacle.landed);
		// Within a tenth of a second the obstacle has landed and rests at height 0, to three
		// decimals.
		Assert.Equal(0, obstacle.transform.position.y, 3);
		Do("wait 4.2");
		// One heart lost after 4.2 seconds; by the end of the further 20 seconds all three are
		// gone and the game-over screen is up.
		Assert.Equal(2, Hearts);
		Do("wait 20");
		Assert.Equal(0, Hearts);
		Assert.True(Scene.op.gameOver);
		Assert.True(Scene.op.GameOverGui.activeSelf);
	}

	[Fact]
	public void A_formation_eaten_whole_at_speed_scores_its_bones_plus_pack_and_speed_bonus()
	{
		Play();
		Do("wait 4.3");
		Assert.Equal("8", Scene.op.scores.gatherScoreDisplay.text);
		Assert.Equal("12", Scene.op.scores.scoreDisplay.text);
	}

	[Fact]
	public void The_first_bone_fixes_the_bonus_a_kick_needs_a_duck_in_the_air_and_shuffle_starts_afresh()
	{
		Play();
		Prizes prizes = Scene.op.prizes;
		Dog.inTheAirStarted = true;
		prizes.boneComps[0].SendMessage("GotThisBone");
		Dog.isDucking = true;
		Dog.velocity = 70;
		prizes.boneComps[1].SendMessage("GotThisBone");
		// Ducking and speed were set only after the first bone, so neither bonus is on: the first
		// bone alone fixes them.
		Assert.False(prizes.kickBonus || prizes.speedBonus);
		Assert.Equal("2", Scene.op.scores.gatherScoreDisplay.text);
		Assert.False(prizes.bones[1].gameObject.activeSelf);
		prizes.Shuffle();
		Assert.False(prizes.boneComps[0].countThisBone);
		Assert.True(prizes.bones[1].gameObject.activeSelf);
		prizes.boneComps[0].SendMessage("GotThisBone");
		// After Shuffle, bone 0 counts as first again, now taken while ducking in the air at 70,
		// so both bonuses come on.
		Assert.True(prizes.kickBonus && prizes.speedBonus);
	}

	[Fact]
	public void Game_over_counts_score_then_metres_into_the_total_keeps_a_beaten_high_score_and_replays()
	{
		Play();
		Do("wait 4.3", "e", "wait 1.6");
		// The total is the score of 12 from the first formation plus the metres run, as the
		// counting on the game-over screen adds them.
		int total = 12 + Dog.distanceRan;
		Assert.Contains("AdMobAndroid.hideBanner False", Engine.log);
		Assert.True(Scene.op.socialScore.localTab.activeSelf);
		Do("wait 8");
		// Eight more seconds let the count finish, so both displays show the full total and it is
		// saved as highScore.
		Assert.Equal("" + total, Scene.op.GOScoreDisp.text);
		Assert.Equal("" + total, Scene.op.socialScore.socialScoreDisp.text);
		Assert.Equal(total, PlayerPrefs.GetInt("highScore"));
		Do("press replay");
		Assert.True(Scene.op.howToUI.activeSelf);
		Do("press next", "press next", "press next", "e", "wait 8");
		// Ended straight after its tutorial, the second run scores less than the first total, and
		// the saved high score keeps that total.
		Assert.True(Scene.op.GOScore < total);
		Assert.Equal(total, PlayerPrefs.GetInt("highScore"));
	}

	[Fact]
	public void Skip_jumps_the_count_to_the_total()
	{
		Play();
		Do("wait 2", "e", "wait 2.6", "press skip");
		// Skip shows score plus distance at once and leaves the metre display at "0 m".
		Assert.Equal("" + (Scene.op.scores.score + Dog.distanceRan), Scene.op.GOScoreDisp.text);
		Assert.Equal("0 m", Scene.op.metterDisp.text);
		Assert.True(Scene.op.replayButt.GetComponent<TweenScale>().enabled);
		// GameObject.Find skips inactive and destroyed objects, so null means the skip button is
		// out of play either way.
		Assert.Null(GameObject.Find("skip"));
	}

	[Fact]
	public void Escape_and_menu_toggle_the_pause_menu_with_the_high_score_and_its_buttons()
	{
		Play();
		// Stored before the pause so that the pause menu shows this value rather than the earlier
		// run's.
		PlayerPrefs.SetInt("highScore", 42);
		GUIman gui = Scene.op.GetComponent<GUIman>();
		Do("wait 1", "escape");
		float x = Dog.transform.position.x;
		Do("wait 1", "press website", "press quit");
		Assert.Equal("42", gui.highScoreDisp.text);
		// The dog stays put while the menu is open, because the game is paused.
		Assert.Equal(x, Dog.transform.position.x);
		Assert.Contains("OpenURL http://studio.example/contact.php", Engine.log);
		Assert.Contains("Quit", Engine.log);
		// The menu key closes the pause menu again and brings the time scale back to 1.
		Do("menu");
		Assert.False(gui.playMenu.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void The_sky_turns_day_dusk_night_dawn_with_stars_at_night_and_clouds_held()
	{
		Play();
		Timer timer = Scene.timer;
		// Cumulative times are 1.1 s for dusk, 37.1 s for night, 45.8 s for the dark-sky checks,
		// 46.1 s for dawn and 84.1 s for day.
		Do("wait 1.1");
		Assert.Equal(Hour.Dusk, timer.hour);
		Do("wait 36");
		Assert.Equal(Hour.Night, timer.hour);
		Do("wait 8.7");
		Assert.True(timer.skyBG.color.r < 0.1f);
		Assert.True(timer.starsGO.All(s => s.activeSelf));
		Assert.False(timer.clouds[0].canReNew);
		// 400 is half the stub's 800-wide screen, so the moon must be in the left half.
		Assert.True(timer.moon.transform.localPosition.x < Screen.width / 2);
		Do("wait 0.3");
		Assert.Equal(Hour.Dawn, timer.hour);
		Do("wait 38");
		Assert.Equal(Hour.Day, timer.hour);
		Assert.DoesNotContain(timer.starsGO, s => s.activeSelf);
		Assert.True(timer.clouds[0].canReNew);
	}

	[Fact]
	public void Background_props_scroll_with_the_dog_and_respawn_right_or_hide_while_renewing_is_off()
	{
		Play();
		SpriteProps cloud = Scene.timer.clouds[0];
		Do("wait 1");
		float x = cloud.transform.localPosition.x;
		Do("wait 0.1");
		// Between frames the cloud has moved left, the way the dog runs past it.
		Assert.True(cloud.transform.localPosition.x < x);
		cloud.transform.localPosition = new Vector3(-Screen.width, 0, 0);
		Do("wait 0.1");
		// Placed a full screen width off the left edge, the cloud comes back beyond the right half
		// of the screen.
		Assert.True(cloud.transform.localPosition.x > Screen.width / 2);
		cloud.canReNew = false;
		cloud.transform.localPosition = new Vector3(-Screen.width, 0, 0);
		Do("wait 0.1");
		Assert.False(cloud.gameObject.activeSelf);
	}

	[Fact]
	public void Cheat_A_five_times_and_B_seven_times_makes_the_dog_unhurtable()
	{
		Play(true);
		// Four presses of A, seven of B and then a fifth A make up the five and seven of the name,
		// and canGetHurt turns false only after the last press.
		Do("press cheatA", "press cheatA", "press cheatA", "press cheatA");
		for (int i = 0; i < 7; i++) Do("press cheatB");
		Assert.True(Dog.canGetHurt);
		Do("press cheatA", "wait 10");
		Assert.False(Dog.canGetHurt);
		// Ten seconds with obstacles on and all three hearts left show that no hit counted.
		Assert.Equal(3, Hearts);
	}

	[Fact]
	public void The_debug_overlay_shows_the_state_flags_and_velocity()
	{
		Play();
		Do("wait 1", "up");
		// Seven lines: the third flags the jump, and the last two are the body's x and y velocity
		// as text.
		Assert.Equal(new[] { "", "", "JUMP", "", "", "" + Dog.rigidbody.velocity.x, "" + Dog.rigidbody.velocity.y }, GUILayout.lines);
		Dog.showVars = false;
		Do("wait 0.1");
		// With showVars cleared, the overlay writes no lines on the next frame.
		Assert.Empty(GUILayout.lines);
	}

	[Fact]
	public void Shake_jitters_the_spline_drifters_start_moving_and_a_click_pushes_bodies_away()
	{
		Play();
		RageSpline spline = GameObject.Find("shape").GetComponent<RageSpline>();
		Vector3[] before = spline.points.ToArray();
		Do("wait 1");
		Assert.NotEqual(before, spline.points);
		// Both are within half the shake size of the shape's own points, so not a random walk.
		for (int i = 0; i < before.Length; i++)
			Assert.True(Mathf.Abs(spline.points[i].x - before[i].x) <= 0.2f && Mathf.Abs(spline.points[i].y - before[i].y) <= 0.2f);
		foreach (Drifter d in UnityEngine.Object.FindObjectsOfType(typeof(Drifter)))
		{
			Assert.InRange(d.rigidbody.velocity.x, -5, 5);
			Assert.NotEqual(0, d.rigidbody.angularVelocity.z);
		}
		float speed = Dog.rigidbody.velocity.x;
		// 400, 240 is the middle of the stub's 800 by 480 screen; within a tenth of a second the
		// dog's forward speed must drop by more than 10.
		Do("click 400 240", "wait 0.1");
		Assert.True(Dog.rigidbody.velocity.x < speed - 10);
	}

	[Fact]
	public void AuPlay_plays_a_new_source_that_a_one_shot_removes_when_it_ends()
	{
		Play();
		AuMan au = Scene.op.GetComponent<AuMan>();
		int sources = UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Length;
		var clip = new AudioClip { length = 0.5f };
		au.AuPlay(clip, false, true);
		AudioSource oneShot = UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Single(a => a.clip == clip);
		// The one-shot source is found by its clip, and its pitch must fall between 0.8 and 1.1.
		Assert.InRange(oneShot.pitch, 0.8f, 1.1f);
		Assert.True(oneShot.isPlaying);
		au.AuPlay(new AudioClip { length = 0.5f }, true, false);
		Do("wait 0.7");
		// 0.7 s outlasts both 0.5 s clips, yet only one source more than at the start remains: the
		// second call's source stays and the one-shot's is gone.
		Assert.Equal(sources + 1, UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Length);
		// == is used rather than Assert.Null, because the stub's operator makes a destroyed object
		// compare equal to null.
		Assert.True(oneShot == null);
	}

	[Fact]
	public void AlterTo_eases_toward_its_targets_and_FBfriend_keeps_the_record()
	{
		// No engine frames run in this test, so deltaTime is set by hand; 200 steps of 0.02 cover
		// 4 seconds.
		Time.deltaTime = 0.02f;
		float smooth = 0, spring = 0;
		for (int i = 0; i < 200; i++)
		{
			smooth = AlterTo.Smooth(smooth, 10);
			spring = AlterTo.Spring(spring, 10, 0.5f);
			Assert.True(smooth <= 10);
		}
		Assert.Equal(10, smooth, 2);
		// After those 4 seconds the spring value must sit at 5 + sin(0.5) to two decimals, while
		// Smooth must never pass 10 along the way.
		Assert.Equal(5 + Mathf.Sin(0.5f), spring, 2);
		var friend = new FBfriend(new RecordID("42"), "Rex", 7);
		Assert.Equal("42", friend.id);
		// The id comes back as the string inside RecordID, and the score as an unsigned value.
		Assert.Equal(7u, friend.score);
	}
}
