/*
 * Loads a level and checks camera following and shake, the side-objective messages, the radar, the
 * pass-by cycle with its flickering light, and the gizmos. Timing tests count frames, at 60 a
 * second, until an object's state changes.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class WorldTests : Play {

	[Fact]
	public void Overview_camera_keeps_its_offset_rises_with_speed_and_shakes() {
		Run("load game;frames 1");
		Transform camera = GameObject.Find("OverviewCamera").transform, player = GameObject.Find("Player").transform;
		// The camera sits 8 above and 5 behind the player.
		Assert.Equal(new Vector3(0, 8, -5), camera.position);
		Run("hold d;hold w;frames 60");
		Assert.Equal(player.position.x, camera.position.x);
		Assert.Equal(player.position.z - 5, camera.position.z);
		// Moving diagonally raises the camera to between 8.8 and 9 while x and z keep the offset.
		Assert.InRange(camera.position.y, 8.8f, 9);
		Run("release d;release w;set OverviewCamera OverviewCamera CameraShake 20;frames 1");
		// A shake of 20 drops by 1 each frame and moves the camera off the player's x.
		Assert.Equal(19, Find<OverviewCamera>("OverviewCamera").CameraShake);
		Assert.NotEqual(player.position.x, camera.position.x);
	}

	[Fact]
	public void Third_person_camera_follows_in_x_and_z_and_shakes() {
		Run("load thirdperson;hold d;hold s;frames 60;release d;release s");
		Transform camera = GameObject.Find("OverviewCamera").transform, player = GameObject.Find("Player").transform;
		// The third-person camera keeps height 8 while moving, unlike the overview camera.
		Assert.Equal(new Vector3(player.position.x, 8, player.position.z - 5), camera.position);
		Run("set OverviewCamera ThirdPersonCamera CameraShake 20;frames 1");
		Assert.NotEqual(player.position.x, camera.position.x);
	}

	[Fact]
	public void Side_objective_announces_itself_once_then_shows_the_briefing() {
		Run("load game;frames 55");
		// The announcement appears between frames 55 and 75, stays past frame 175 with one sound,
		// and the briefing follows.
		Assert.Null(Drawn("New Side Objective Received!"));
		Run("frames 20");
		Assert.NotNull(Drawn("New Side Objective Received!"));
		Run("frames 100");
		Assert.NotNull(Drawn("New Side Objective Received!"));
		Assert.Single(Host.sounds, "NewObjectiveSound");
		Run("frames 10");
		Assert.NotNull(Drawn("Destroy all enemy spawn points!"));
	}

	[Fact]
	public void Radar_covers_the_bottom_left_corner() {
		Run("load game;frames 1");
		// A 153.6 square at x 0 whose bottom edge meets y 768.
		Assert.Equal(new Rect(0, 614.4f, 153.6f, 153.6f), Drawn("RadarTexture").rect);
	}

	[Fact]
	public void Pass_by_restarts_after_its_delays_propeller_spins_and_light_flickers() {
		Run("load game");
		Transform passBy = GameObject.Find("EnemyPassBy").transform;
		Light light = Find<Light>("Flicker");
		int toggles = 0;
		bool lit = light.enabled;
		Run("frames 60");
		Assert.Equal(9, passBy.position.z, 3);
		Assert.Equal(315, GameObject.Find("Propeller").transform.eulerAngles.y, 1);
		int frames = 60;
		// Steps one frame at a time until the pass-by returns past z 6.1, counting light toggles;
		// it restarts within 4 to 7 seconds, flickering about once every 10 frames.
		for (; passBy.position.z > 6.1f; frames++) {
			Run("frames 1");
			if (light.enabled != lit) toggles++;
			lit = light.enabled;
		}
		Assert.InRange(frames, 4 * 60, 7 * 60 + 2);
		Assert.InRange(toggles * 10, frames * 0.5f, frames * 1.5f);
		Run("frames 1");
		// The second cycle waits longer, 12 to 21 seconds.
		for (frames = 1; passBy.position.z > 6.1f; frames++) Run("frames 1");
		Assert.InRange(frames, 12 * 60, 21 * 60 + 2);
	}

	[Fact]
	public void Gizmos_show_spawn_points_enemy_feelers_and_the_laser_ray() {
		Run("load game");
		Spawn<Enemy>(Find<EnemySpawner>("EnemySpawner").Enemy1, new Vector3(1, 0, 1));
		Spawn<LaserShot>(Find<PlayerControls>("Player").LaserShot, new Vector3(0, 1, 0));
		StringWriter output = new StringWriter();
		Program.Execute("gizmos", output);
		string drawn = output.ToString();
		// Four icons, one a light icon at (8, 0, 8); the enemy draws two feelers angled ±0.1 in x,
		// and the laser a 4-long red ray along x.
		Assert.Equal(4, drawn.Split("Icon").Length - 1);
		Assert.Contains("Icon (8.00, 0.00, 8.00) Light Gizmo.tiff", drawn);
		Assert.Contains("Ray (1.00, 0.00, 1.00) (-0.10, 0.00, 0.50) RGBA(1, 0, 0, 1)", drawn);
		Assert.Contains("Ray (1.00, 0.00, 1.00) (0.10, 0.00, 0.50) RGBA(0, 1, 0, 1)", drawn);
		Assert.Contains("Ray (0.00, 1.00, 0.00) (4.00, 0.00, 0.00) RGBA(1, 0, 0, 1)", drawn);
	}
}
