/*
 * Loads the "game" level, then drives the player with key, mouse, wheel and click commands and
 * checks movement, aiming, the three weapons, shield and health damage, death, the pause shop and
 * the HUD. Load must run before any helper that reads the player field, because it is the only
 * place that field is set after the level exists. Dummy and Shot spawn level prefabs directly, so
 * a test can place a target or incoming fire at an exact spot without waiting for the spawner.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Play {
	/// <summary>
	/// Set by Load; a destroyed player compares as false, which the death tests use.
	/// </summary>
	PlayerControls player;

	void Load(string commands) {
		Run("load game;" + commands);
		player = Find<PlayerControls>("Player");
	}

	/// <summary>
	/// A first-type enemy from the spawner's prefab, given just enough health to test whether a hit
	/// or a volley kills it.
	/// </summary>
	Enemy Dummy(Vector3 position, int health) {
		Enemy enemy = Spawn<Enemy>(Find<EnemySpawner>("EnemySpawner").Enemy1, position);
		enemy.Health = health;
		return enemy;
	}

	/// <summary>
	/// Spawned 0.2 above the player and aimed at the player's transform, so it lands on the next
	/// frame with exactly the given damage.
	/// </summary>
	EnemyShot Shot(int damage) {
		EnemyShot shot = Spawn<EnemyShot>(Find<EnemySpawner>("EnemySpawner").Enemy2.GetComponent<Enemy>().AttackShot, player.transform.position + Vector3.up * 0.2f);
		shot.Target = player.transform;
		shot.Damage = damage;
		return shot;
	}

	[Fact]
	public void Keys_move_and_turn_the_player_inside_the_box() {
		Load("hold w;frames 60");
		Assert.InRange(player.transform.position.z, 0.5f, 1);
		Assert.InRange(player.transform.eulerAngles.y, 89, 90);
		Assert.Equal("Walk", Find<Animation>("LowerBody").playing);
		Assert.True(Find<Statistics>("Statistics").CurrentDistanceWalked > 0);
		// Holding d for 600 frames pushes far past the edge, so an exact x of 6 shows the position
		// is clamped to the box.
		Run("release w;hold d;frames 600");
		Assert.Equal(6, player.transform.position.x);
	}

	[Fact]
	public void Mouse_places_the_reticle_and_turns_the_upper_body() {
		// With y at 384, x 800 lies to the right of 512, so the reticle sits on +x with z near 0
		// and the upper body faces 90 degrees; y 600 instead puts it ahead on +z.
		Load("mouse 800 384;frames 1");
		Vector3 reticle = GameObject.Find("Reticle").transform.position;
		Assert.True(reticle.x > 1);
		Assert.Equal(0, reticle.z, 3);
		Assert.Equal(90, GameObject.Find("UpperBody").transform.eulerAngles.y, 1);
		Run("mouse 512 600;frames 1");
		Assert.True(GameObject.Find("Reticle").transform.position.z > 1);
		Assert.Equal(0, GameObject.Find("UpperBody").transform.eulerAngles.y, 1);
	}

	[Fact]
	public void Gun_fires_volleys_of_two_shots_that_hit_and_die() {
		// Aiming with mouse 512 600 points the shots along +z at the dummy 2 ahead; its health of
		// 2 means one two-shot volley kills it.
		Load("mouse 512 600;frames 20");
		Enemy enemy = Dummy(new Vector3(0, 0, 2), 2);
		Run("hold mouse 0;frames 1;release mouse 0;frames 1");
		// One click fires a volley of two, so 100 ammo drops to 98.
		Assert.Equal(98, player.GunAmmo);
		Assert.Equal(2, Find<Statistics>("Statistics").CurrentGunShots);
		Assert.Equal(new[] { "GunShotSound", "GunShotEndSound" }, Host.sounds);
		Assert.Equal(2, Count("GunShotMuzzle(Clone)"));
		Assert.Equal(2, Count("GunShotBarrel(Clone)"));
		Assert.Equal(2, Count("GunShot(Clone)"));
		Run("frames 60");
		Assert.False(enemy);
		Assert.Equal(1, Find<Statistics>("Statistics").CurrentEnemiesKilledByGun);
		Assert.Equal(0, Count("GunShot(Clone)"));

		Run("hold mouse 0;frames 1;release mouse 0;frames 181");
		Assert.Equal(0, Count("GunShot(Clone)"));
		// With no ammo, holding fire for 30 frames must make no sound and no shot.
		player.GunAmmo = 0;
		Host.sounds.Clear();
		Run("frames 60;hold mouse 0;frames 30");
		Assert.Empty(Host.sounds);
		Assert.Equal(0, Count("GunShot(Clone)"));
	}

	[Fact]
	public void Rocket_drops_flies_level_and_hits_with_splash_and_direct_damage() {
		// Key 2 selects the rocket; the dummy's 28 health needs both splash and direct damage to
		// reach 0.
		Load("mouse 512 600;frames 20;hold 2;frames 1;release 2");
		Enemy enemy = Dummy(new Vector3(0, 0, 4), 28);
		Run("hold mouse 0;frames 1;release mouse 0");
		Assert.Equal(19, player.RocketAmmo);
		Assert.Equal(1, Find<Statistics>("Statistics").CurrentRocketShots);
		Assert.Contains("RocketShotSound", Host.sounds);
		RocketShot rocket = Find<RocketShot>("RocketShot(Clone)");
		Run("frames 25");
		// After 25 frames the rocket has dropped to a height between 0.5 and 0.6 and sped up.
		Assert.InRange(rocket.transform.position.y, 0.5f, 0.6f);
		Assert.True(rocket.Speed > 5);
		// A destroyed rocket compares as false, so the loop stops on impact or after 120 frames.
		for (int i = 0; i < 120 && rocket; i++) Run("frames 1");
		Assert.Equal(0, enemy.Health);
		Assert.Equal(1, Find<Statistics>("Statistics").CurrentEnemiesKilledByRocket);
		Assert.True(Find<OverviewCamera>("OverviewCamera").CameraShake > 0);
		// The smoke is detached from the rocket so it outlives it.
		Assert.Null(GameObject.Find("Smoke").transform.parent);

		enemy = Dummy(new Vector3(0, 0, 4), 8);
		Run("hold mouse 0;frames 1;release mouse 0");
		rocket = Find<RocketShot>("RocketShot(Clone)");
		for (int i = 0; i < 150 && rocket; i++) Run("frames 1");
		Assert.Equal(0, enemy.Health);
		Assert.Equal(2, Find<Statistics>("Statistics").CurrentEnemiesKilledByRocket);
	}

	[Fact]
	public void Laser_fires_on_release_after_a_second_with_charge_scaled_damage() {
		// Key 3 selects the laser; holding 30 frames (half a second at the 60 frames a second the
		// splash test shows) then releasing fires nothing.
		Load("mouse 512 600;hold 3;frames 1;release 3");
		Enemy enemy = Dummy(new Vector3(0, 0, 3), 9);
		Run("hold mouse 0;frames 30;release mouse 0;frames 1");
		Assert.Equal(0, Count("LaserShot(Clone)"));
		Run("hold mouse 0;frames 200");
		Assert.True(GameObject.Find("PowerUp").particleEmitter.emit);
		// After 200 held frames the charge-up sound has played twice and the power-up emitter is
		// on.
		Assert.Equal(2, Host.sounds.FindAll(s => s == "LaserShotPowerUpSound").Count);
		Run("release mouse 0;frames 1");
		// A full charge gives a beam 0.2 wide and kills the 9-health dummy within two frames.
		Assert.Equal(0.2f, Find<LineRenderer>("LaserShot(Clone)").startWidth, 4);
		Assert.Equal(1, Find<Statistics>("Statistics").CurrentLaserShots);
		Assert.False(GameObject.Find("PowerUp").particleEmitter.emit);
		Run("frames 2");
		Assert.False(enemy);
		Assert.Equal(1, Find<Statistics>("Statistics").CurrentEnemiesKilledByLaser);
		Run("frames 60");
		Assert.Equal(0, Count("LaserShot(Clone)"));
	}

	[Fact]
	public void Wheel_cycles_and_number_keys_select_the_weapon_shown_on_the_HUD() {
		// From the gun, one notch up selects the rocket, one down the laser, one more up weapon 1;
		// the HUD shows the laser's ammo as "-".
		Load("scroll 1;frames 1");
		Assert.Equal(2, player.CurrentWeapon);
		Assert.NotNull(Drawn("HUDRocketTexture"));
		Assert.Equal("Ammo", Drawn("20").style);
		Run("scroll -1;frames 1");
		Assert.NotNull(Drawn("HUDLaserTexture"));
		Assert.Equal("Ammo", Drawn("-").style);
		Run("scroll 1;frames 1");
		Assert.Equal(1, player.CurrentWeapon);
		Run("hold 3;frames 1;release 3;hold 2;frames 1;release 2");
		Assert.Equal(2, player.CurrentWeapon);
	}

	[Fact]
	public void Shield_takes_enemy_shots_first_and_regenerates() {
		Load("frames 1");
		// A 5-damage shot against a full shield takes 5 from it and none from health.
		Shot(5);
		Run("frames 1");
		Assert.Equal(95, player.Shield, 1);
		Assert.Equal(100, player.Health);
		Assert.Equal(new[] { "ShieldDamageSound" }, Host.sounds);
		Transform effect = GameObject.Find("ShieldEffect(Clone)").transform;
		Run("frames 10");
		Assert.Equal(player.transform.position + Vector3.up * 0.3f, effect.position);
		Assert.InRange(effect.renderer.material.color.a, 0.5f, 0.99f);
		// The shield regained about 0.1 in 10 frames, so roughly 0.01 a frame; the shield effect
		// follows 0.3 above the player, fades and is gone within 100 more frames.
		Assert.Equal(95.1f, player.Shield, 2);
		Run("frames 100");
		Assert.False(effect);
	}

	[Fact]
	public void Shot_damage_the_shield_cannot_hold_goes_to_health() {
		Load("frames 1");
		// Shield 3 against 5 damage: the shield drops to 0 and the 2 left over take health from
		// 100 to 98.
		player.Shield = 3;
		Shot(5);
		Run("frames 1");
		Assert.Equal(0, player.Shield);
		Assert.Equal(98, player.Health);

		// Turning off regeneration keeps the shield at 0, so the next 5 go straight to health (98
		// to 93) with camera shake and a health sound.
		player.ShieldRegenerate = 0;
		player.Shield = 0;
		Host.sounds.Clear();
		Shot(5);
		Run("frames 1");
		Assert.Equal(93, player.Health);
		Assert.True(Find<OverviewCamera>("OverviewCamera").CameraShake >= 19);
		Assert.Equal(new[] { "HealthDamageSound" }, Host.sounds);
	}

	[Fact]
	public void Low_health_burns_and_no_health_breaks_the_mech_apart() {
		Load("frames 1");
		// At 25 health burns 1 to 3 emit and 4 and 5 do not.
		player.Health = 25;
		Run("frames 1");
		for (int i = 1; i <= 5; i++)
			Assert.Equal(i <= 3, GameObject.Find("UpperBody/Burn" + i).particleEmitter.emit);
		player.Health = 0;
		Run("frames 1");
		Assert.False(player);
		Assert.Equal(1, Count("DeadEffect(Clone)"));
		// On death the left gun is detached and given a collider and a moving rigidbody.
		Transform gun = GameObject.Find("LeftGun").transform;
		Assert.Null(gun.parent);
		Assert.NotNull(gun.GetComponent<BoxCollider>());
		Assert.True(gun.rigidbody.velocity.magnitude > 0);
		Assert.True(Find<Statistics>("Statistics").CurrentTimePlayed > 0);
	}

	[Fact]
	public void Pause_opens_the_shop_where_each_upgrade_raises_its_stat() {
		Load("frames 1");
		// The score is set both on the player and in Statistics so the shop prompt appears and
		// purchases can be checked on both.
		player.HighScore = 20000;
		Find<Statistics>("Statistics").CurrentHighScore = 20000;
		Run("frames 1");
		Assert.NotNull(Drawn("Press R or P for Upgrade Shop"));
		Run("hold p;frames 1;release p");
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(Drawn("UPGRADE SHOP"));
		player.Health = 50;
		// Six buttons 77 apart, bottom to top; buying max health also refills the player from 50
		// to the new 110.
		Run("click 300 578;click 300 501;click 300 424;click 300 347;click 300 270;click 300 193");
		Assert.Equal(110, player.MaxHealth);
		Assert.Equal(110, player.Health);
		Assert.Equal(105, player.Shield);
		Assert.Equal(1.1f, player.MaxSpeedX, 4);
		Assert.Equal(1.1f, player.MaxSpeedY, 4);
		Assert.Equal(2, player.GunShotDamage);
		Assert.Equal(25, player.RocketShotDamage);
		Assert.Equal(12, player.LaserShotMaxDamage);
		// The six upgrades together cost 12800 of the 20000.
		Assert.Equal(20000 - 12800, player.HighScore);
		Assert.Equal(20000 - 12800, Find<Statistics>("Statistics").CurrentHighScore);
		Assert.Equal(6, Host.sounds.FindAll(s => s == "UpgradeSound").Count);
		Run("click 500 78");
		Assert.False(player.AreWePaused);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Shop_refuses_without_score_and_after_the_last_level() {
		Load("frames 1;hold r;frames 1;release r");
		// 3999 is too little for the rocket damage button at 300 270, so damage and score stay and
		// an error sound plays.
		player.HighScore = 3999;
		Run("click 300 270");
		Assert.Equal(20, player.RocketShotDamage);
		Assert.Equal(new[] { "ErrorSound" }, Host.sounds);
		Assert.Equal(3999, player.HighScore);
		player.HighScore = 100000;
		// Four max-health purchases reach 140 and use up every level, so the button shows "MAX"
		// and a fifth click only plays the error sound.
		Run("click 300 578;click 300 578;click 300 578;click 300 578");
		Assert.Equal("MAX", Drawn("MAX").text);
		Assert.Equal(0, Find<UpgradeShop>("UpgradeShop").MaxHealthIncreaseLevels);
		Host.sounds.Clear();
		Run("click 300 578");
		Assert.Equal(140, player.MaxHealth);
		Assert.Equal(new[] { "ErrorSound" }, Host.sounds);
	}

	[Fact]
	public void HUD_slides_in_with_bars_in_proportion_and_a_score_counting_up() {
		Load("frames 1");
		// On the first frame the HUD panel is still off to the right at 998.4; after 100 frames it
		// has slid to 768.
		Assert.Equal(998.4f, GUI.drawn.Find(r => r.text == "HUDTexture").rect.x, 1);
		player.HighScore = 100;
		player.Shield = 25;
		player.ShieldRegenerate = 0;
		// The shown score counts toward 100 and reads 50 after 5 frames.
		Run("frames 5");
		Assert.Equal("50", GUI.drawn.Find(r => r.rect.x == 5).text);
		player.Health = 50;
		Run("frames 100");
		Assert.Equal(768, Drawn("HUDTexture").rect.x, 1);
		// Health 50 gives a 76-wide bar and shield 25 a 38-wide one, so a full bar is 152.
		Assert.Equal(76, GUI.drawn.Find(r => r.style == "Health").rect.width);
		Assert.Equal(38, GUI.drawn.Find(r => r.style == "Shield").rect.width);
		Assert.Equal("100", GUI.drawn.Find(r => r.rect.x == 5).text);
	}

	[Fact]
	public void Third_person_player_moves_aims_fires_burns_and_dies_without_pause() {
		// The third-person level keeps its score, aiming and HUD, but pause does not stop time, a
		// 30-frame laser charge plays one power-up sound, and death detaches the rocket.
		Run("load thirdperson;set Player ThirdPersonPlayerControls HighScore 30;mouse 512 600;hold d;frames 30;release d");
		ThirdPersonPlayerControls third = Find<ThirdPersonPlayerControls>("Player");
		Assert.True(third.transform.position.x > 0.2f);
		Assert.True(GameObject.Find("Reticle").transform.position.z > 1);
		Assert.NotNull(Drawn("30"));
		Run("hold p;frames 1;release p;hold mouse 0;frames 1;release mouse 0");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(98, third.GunAmmo);
		Run("hold 3;frames 1;release 3;hold mouse 0;frames 30;release mouse 0");
		Assert.Single(Host.sounds, "LaserShotPowerUpSound");
		third.Shield = 50;
		third.Health = 10;
		Run("frames 1");
		Assert.Equal(50.01f, third.Shield, 3);
		Assert.True(GameObject.Find("UpperBody/Burn5").particleEmitter.emit);
		third.Health = 0;
		Run("frames 1");
		Assert.False(third);
		Assert.Null(GameObject.Find("Rocket").transform.parent);
	}
}
