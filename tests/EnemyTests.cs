/*
 * Tests that drive the game's enemies, wave spawner, pickups and crates through the Play host and
 * check the results. Each test loads a level with a Run command, advances a counted number of
 * frames, then asserts positions, rotations, health, scores, played sounds, drawn labels, the
 * loaded level and saved PlayerPrefs. Load caches the player and statistics components that later
 * asserts read. Enemy clones one of the spawner's numbered enemy prefabs next to the player and
 * aims it at them. KillAll sets every enemy's health to zero and runs one frame before the test
 * checks the outcome.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : Play {
	PlayerControls player;
	Statistics statistics;

	void Load(string level) {
		Run("load " + level);
		player = Find<PlayerControls>("Player");
		statistics = Find<Statistics>("Statistics");
	}

	/// <summary>
	/// The prefab is read by reflection from EnemySpawner's public field named "Enemy" plus the
	/// type, so type 3 reads field Enemy3. A type with no such field makes GetField return null,
	/// and GetValue then throws.
	/// </summary>
	Enemy Enemy(int type, Vector3 position) {
		Enemy enemy = Spawn<Enemy>((Transform)typeof(EnemySpawner).GetField("Enemy" + type).GetValue(Find<EnemySpawner>("EnemySpawner")), position);
		enemy.Target = player.transform;
		return enemy;
	}

	static void KillAll() {
		// Only Health is set here; the single frame that follows is what the tests wait on before
		// they look at corpses, scores or the next wave.
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) enemy.GetComponent<Enemy>().Health = 0;
		Run("frames 1");
	}

	[Fact]
	public void Melee_enemy_turns_walks_into_range_and_strikes_every_attack_delay() {
		Load("game");
		Enemy enemy = Enemy(1, new Vector3(0, 0, 3));
		Run("frames 1");
		// The yaw is forced to 90 so that the turn rate can be measured. Reaching 150 after ten
		// frames means 60 degrees of turning, and precision 0 makes Assert.Equal compare whole
		// degrees.
		enemy.transform.rotation = Quaternion.Euler(0, 90, 0);
		Run("frames 10");
		Assert.Equal(150, enemy.transform.eulerAngles.y, 0);
		Run("frames 180");
		Assert.InRange(Vector3.Distance(enemy.transform.position, player.transform.position), 0.9f, 1);
		Assert.Equal("Attack", enemy.animation.playing);
		// Host.sounds only grows, so the loop steps single frames until one new entry appears, and
		// index hits is that first new sound.
		int hits = Host.sounds.Count;
		while (Host.sounds.Count == hits) Run("frames 1");
		Assert.Equal("HealthDamageSound", Host.sounds[hits]);
		Assert.True(Find<OverviewCamera>("OverviewCamera").CameraShake > 0);
		float health = player.Health;
		// Checking after 58 frames and again after 4 more puts the second strike between those
		// counts, so a change to the attack delay trips one of the two asserts.
		Run("frames 58");
		Assert.Equal(health, player.Health);
		Run("frames 4");
		Assert.Equal(health - 1, player.Health);

		// A type-4 enemy placed behind the player must still be moving after 60 frames, shown by
		// its position changing over the next single frame.
		Enemy walker = Enemy(4, new Vector3(0, 0, -1.5f));
		Run("frames 60");
		Vector3 before = walker.transform.position;
		Run("frames 1");
		Assert.NotEqual(before, walker.transform.position);
	}

	[Fact]
	public void Thrower_lobs_a_shot_at_the_shield_and_bomber_bursts_into_twelve() {
		Load("game");
		Enemy thrower = Enemy(2, new Vector3(0, 0, 2.5f));
		Run("frames 70");
		// After 70 frames the thrower has thrown exactly one shot, and 40 frames later that shot
		// has lowered the shield and played its damage sound.
		Assert.Equal(1, Count("EnemyShot(Clone)"));
		Run("frames 40");
		Assert.True(player.Shield < 100);
		Assert.Contains("ShieldDamageSound", Host.sounds);

		thrower.Health = 0;
		Enemy bomber = Enemy(3, new Vector3(-3, 0, 0));
		// The loop is capped at 200 frames and stops early once the bomber is gone, which it
		// detects through the object's bool conversion.
		for (int i = 0; i < 200 && bomber; i++) Run("frames 1");
		Assert.False(bomber);
		// The range allows one shot beyond the twelve from the bomber's burst.
		Assert.InRange(Count("EnemyShot(Clone)"), 12, 13);
		// Two corpses: one from the thrower, whose health was zeroed, and one from the bomber.
		Assert.Equal(2, Count("EnemyDead(Clone)"));
	}

	[Fact]
	public void Dead_enemy_pays_its_score_drops_a_pickup_and_leaves_a_corpse_that_glides_and_sinks() {
		Load("game");
		Enemy enemy = Enemy(1, new Vector3(0, 0, 5));
		// A chance of 1 makes the gun-ammo drop certain, so the pickup lookup below cannot come up
		// empty.
		enemy.DropGunAmmoChance = 1;
		Run("frames 30");
		enemy.Health = 0;
		Run("frames 1");
		Assert.False(enemy);
		// A type-1 kill is worth 100, credited both to the player and to the statistics.
		Assert.Equal(100, player.HighScore);
		Assert.Equal(100, statistics.CurrentHighScore);
		Assert.Equal(player.transform, Find<Droppable>("GunAmmo(Clone)").Target);
		Transform corpse = GameObject.Find("EnemyDead(Clone)").transform;
		Vector3 fell = corpse.position;
		Run("frames 60");
		Assert.True(Vector3.Distance(fell, corpse.position) > 0.2f);
		Assert.True(corpse.position.y < fell.y);
		// 60 + 245 = 305 frames after the death, the corpse has been destroyed.
		Run("frames 245");
		Assert.False(corpse);
	}

	[Fact]
	public void Waves_grow_by_level_end_when_cleared_and_win_after_the_last() {
		Load("game");
		// Only type 1 spawns: it starts at 2 and grows by 1 per level, so wave 2 has 3 enemies and
		// wave 3 has 4, as the counts asserted below expect. Level 3 is the last.
		Run("set EnemySpawner EnemySpawner Enemy1CountStart 2;set EnemySpawner EnemySpawner Enemy1CountIncrease 1;set EnemySpawner EnemySpawner LastLevel 3;set EnemySpawner EnemySpawner SpawnDelayStart 0.7");
		foreach (string type in new[] { "2", "3", "4" })
			Run("set EnemySpawner EnemySpawner Enemy" + type + "CountStart 0;set EnemySpawner EnemySpawner Enemy" + type + "CountIncrease 0");
		Run("frames 200");
		Assert.Equal(2, Find<EnemySpawner>("EnemySpawner").CurrentLevel);
		Assert.Contains("NewWaveSound", Host.sounds);
		Run("frames 40");
		Enemy first = Find<Enemy>("Enemy1(Clone)");
		Assert.Equal(player.transform, first.Target);
		// The first spawn lands between 10.5 and 11.32 from the origin.
		Assert.InRange(first.transform.position.magnitude, 10.5f, 11.32f);
		// The origin's local x is zero to two decimals, so the origin lies on the enemy's forward
		// axis: it spawns turned toward or away from the centre.
		Assert.Equal(0, first.transform.InverseTransformPoint(Vector3.zero).x, 2);
		Run("frames 160");
		Assert.Equal(3, Count("Enemy1(Clone)"));
		KillAll();
		Run("frames 40");
		Assert.Equal(2, statistics.CurrentHighestWave);
		// Drawn finds the label by its exact spaced text, and its rect height shows that it is
		// drawn large.
		Assert.True(Drawn("E N E M I E S   A N N I H I L A T E D !").rect.height > 40);
		Run("frames 80");
		Assert.True(Drawn("P R E P A R E  F O R   W A V E  3").rect.height > 30);
		Run("frames 300");
		Assert.Equal(3, Find<EnemySpawner>("EnemySpawner").CurrentLevel);
		Assert.Equal(4, Count("Enemy1(Clone)"));
		KillAll();
		Run("frames 175");
		// 175 frames after the last kill the game level is still loaded; within 10 more it has
		// switched to the win level.
		Assert.Equal("game", Application.loadedLevelName);
		Run("frames 10");
		Assert.Equal("win", Application.loadedLevelName);
		Assert.Equal(3, PlayerPrefs.GetInt("HighestWave"));
		// 700 is seven type-1 kills at 100 each: 3 in wave 2 plus 4 in wave 3.
		Assert.Equal(700, PlayerPrefs.GetInt("HighScore"));
	}

	[Fact]
	public void Five_type_spawner_runs_its_waves_to_the_win_screen() {
		Load("game1");
		Run("set EnemySpawner1 EnemySpawner1 LastLevel 2;set EnemySpawner1 EnemySpawner1 SpawnDelayStart 0.3");
		for (int type = 1; type <= 5; type++)
			Run("set EnemySpawner1 EnemySpawner1 Enemy" + type + "CountStart 1;set EnemySpawner1 EnemySpawner1 Enemy" + type + "CountIncrease 0");
		Run("frames 400");
		// With one enemy of each of the five types per wave, five Enemy-tagged objects are alive
		// at once.
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("Enemy").Length);
		Assert.Equal(1, Count("Enemy5(Clone)"));
		KillAll();
		Run("frames 200");
		Assert.Equal("win", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("HighestWave"));
	}

	[Fact]
	public void Player_death_records_statistics_and_loses_three_seconds_later() {
		Load("game");
		// The saved values are set before the death so each merge rule can be seen: HighScore
		// keeps the larger 5000 over 3000, HighestWave takes the larger 9 over 7, and GunShots
		// adds 10 + 4 = 14.
		PlayerPrefs.SetInt("HighScore", 5000);
		PlayerPrefs.SetInt("HighestWave", 7);
		PlayerPrefs.SetInt("GunShots", 10);
		PlayerPrefs.SetInt("TimePlayed", 100);
		Run("frames 60");
		statistics.CurrentHighScore = 3000;
		statistics.CurrentHighestWave = 9;
		statistics.CurrentGunShots = 4;
		player.Health = 0;
		Run("frames 1");
		Assert.Equal(5000, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(9, PlayerPrefs.GetInt("HighestWave"));
		Assert.Equal(14, PlayerPrefs.GetInt("GunShots"));
		// TimePlayed rises from 100 to 101 over the 61 frames run before the death.
		Assert.Equal(101, PlayerPrefs.GetInt("TimePlayed"));
		// The level is still game 179 frames after the death and has become lose 2 frames later,
		// which brackets the switch.
		Run("frames 178");
		Assert.Equal("game", Application.loadedLevelName);
		Run("frames 2");
		Assert.Equal("lose", Application.loadedLevelName);
	}

	[Fact]
	public void Crate_takes_gun_rocket_and_laser_damage_and_breaks_into_score_and_a_pickup() {
		Load("game");
		Destructible crate = Find<Destructible>("Crate");
		crate.transform.position = new Vector3(0, 0, 2.5f);
		// The gun-ammo chance is 0 and the rocket-ammo chance is 1, so exactly one RocketAmmo
		// clone is expected when the crate breaks.
		crate.DropGunAmmoChance = 0;
		crate.DropRocketAmmoChance = 1;
		// Each health assert is the running total after one weapon: the gunshot leaves 198, the
		// rocket takes 20 more, and the laser held for 200 frames takes 10 more.
		Run("mouse 512 600;frames 20;hold mouse 0;frames 1;release mouse 0;frames 60");
		Assert.Equal(198, crate.Health);
		Run("hold 2;frames 1;release 2;hold mouse 0;frames 1;release mouse 0;frames 60");
		Assert.Equal(178, crate.Health);
		Run("hold 3;frames 1;release 3;hold mouse 0;frames 200;release mouse 0;frames 3");
		Assert.Equal(168, crate.Health);
		crate.Health = 0;
		Run("frames 1");
		Assert.False(crate);
		Assert.Equal(1, Count("DeathEffect(Clone)"));
		Assert.Equal(1, Count("CrateWreck(Clone)"));
		Assert.Equal(1, Count("RocketAmmo(Clone)"));
		// A broken crate is worth 1000, credited both to the player and to the statistics.
		Assert.Equal(1000, player.HighScore);
		Assert.Equal(1000, statistics.CurrentHighScore);
	}

	[Fact]
	public void Pickup_spins_pulls_in_gives_its_own_kind_and_otherwise_sinks_and_goes() {
		Load("game");
		Run("frames 1");
		Transform prefab = Find<Destructible>("Crate").RepairDroppable;
		// Both pickups come from the crate's repair prefab. The near one starts 0.8 from the
		// player and is pulled in; the far one at (5, 0, -5) is left alone to spin and sink.
		Droppable near = Spawn<Droppable>(prefab, new Vector3(0.8f, 0, 0));
		Droppable far = Spawn<Droppable>(prefab, new Vector3(5, 0, -5));
		near.Target = far.Target = player.transform;
		player.Health = 90;
		Run("frames 2");
		Assert.True(near.transform.position.x < 0.8f);
		Run("frames 5");
		// After seven frames the far pickup's yaw is 10.5 to one decimal place.
		Assert.Equal(10.5f, far.transform.eulerAngles.y, 1);
		Assert.False(near);
		// Collecting the repair pickup raised health from 90 to 100 and left the gun and rocket
		// ammo at 100 and 20.
		Assert.Equal(100, player.GunAmmo);
		Assert.Equal(20, player.RocketAmmo);
		Assert.Equal(100, player.Health);
		Assert.Equal(1, Count("PickupEffect(Clone)"));
		Run("frames 703");
		// After 703 more frames the uncollected pickup has sunk below -0.5, and 15 frames later it
		// has been destroyed.
		Assert.True(far.transform.position.y < -0.5f);
		Run("frames 15");
		Assert.False(far);
	}
}
