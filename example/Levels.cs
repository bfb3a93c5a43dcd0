using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's scenes: builds each level's objects as the game's scenes hold them. Art is missing, so
/// every texture is a blank placeholder and every clip a name; prefabs stay out of the frame loop
/// until a script instantiates them.
/// </summary>
public static class Levels {

	/// <summary>
	/// Unknown names only print a line and build nothing, so the previous level's objects are not
	/// replaced here.
	/// </summary>
	public static void Build(string name) {
		switch (name) {
			case "logo": Logo(); break;
			case "start": Start(); break;
			case "game": Game(false); break;
			case "game1": Game(true); break;
			case "thirdperson": ThirdPerson(); break;
			case "win": Make("Win", Vector3.zero, typeof(Win), typeof(AudioSource)); break;
			case "lose": Make("Lose", Vector3.zero, typeof(Lose), typeof(AudioSource)); break;
			default: Console.WriteLine("Level '" + name + "' is not in the build"); break;
		}
	}

	static void Logo() {
		Make("Main Camera", new Vector3(0, 1, -10), typeof(Camera)).tag = "MainCamera";
		Make("Logo", new Vector3(0, 1, 0), typeof(logolink), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(4, 2, 0.2f);
		Make("Loader", Vector3.zero, typeof(loadgame));
	}

	static void Start() {
		Make("Menu", Vector3.zero, typeof(GUIMenu), typeof(AudioSource));
		Make("MainLogo", Vector3.zero, typeof(mainlogo));
	}

	/// <summary>
	/// "game1" pairs EnemySpawner1 with five enemy prefabs and "game" pairs EnemySpawner with four.
	/// The player and the shot prefab must exist before the camera, the spawner and the enemies
	/// that point at them.
	/// </summary>
	static void Game(bool fiveTypes) {
		Make("Statistics", Vector3.zero, typeof(Statistics));
		Transform player = Player(typeof(PlayerControls));
		GameObject camera = MainCamera(typeof(OverviewCamera));
		Set(camera.GetComponent<OverviewCamera>(), "CameraTarget", player);
		Transform shot = Prefab("EnemyShot", typeof(EnemyShot), typeof(Rigidbody));
		Child(shot.gameObject, "Trail", Vector3.zero, typeof(ParticleEmitter));
		GameObject spawner = Make(fiveTypes ? "EnemySpawner1" : "EnemySpawner", Vector3.zero, fiveTypes ? typeof(EnemySpawner1) : typeof(EnemySpawner), typeof(AudioSource));
		// Looked up by class name and cast to MonoBehaviour, so the reflective Set below works for
		// either spawner class.
		MonoBehaviour waves = (MonoBehaviour)spawner.GetComponent(fiveTypes ? "EnemySpawner1" : "EnemySpawner");
		Set(waves, "Target", player);
		// Fills fields Enemy1 to Enemy4, or to Enemy5. A field name the spawner lacks makes
		// GetField return null and Set throw.
		for (int type = 1; type <= (fiveTypes ? 5 : 4); type++)
			Set(waves, "Enemy" + type, EnemyPrefab(type, shot));
		if (!fiveTypes) {
			// Only four enemy types exist for this spawner's six slots.
			EnemySpawner six = (EnemySpawner)waves;
			six.Enemy5CountStart = six.Enemy5CountIncrease = six.Enemy6CountStart = six.Enemy6CountIncrease = 0;
		}
		for (int i = 0; i < 4; i++)
			Make("SpawnPoint" + (i + 1), new Vector3(i < 2 ? -8 : 8, 0, i % 2 == 0 ? -8 : 8), typeof(SpawnPoint)).tag = "SpawnPoint";
		Crate(player);
		Set(Make("UpgradeShop", Vector3.zero, typeof(UpgradeShop), typeof(AudioSource)).GetComponent<UpgradeShop>(), "Target", player);
		Set(Make("Objective", Vector3.zero, typeof(Objective), typeof(AudioSource)).GetComponent<Objective>(), "Target", player);
		Make("Radar", Vector3.zero, typeof(Radar));
		Make("InGameLogo", Vector3.zero, typeof(ingamelogo));
		Make("EnemyPassBy", new Vector3(-12, 4, 6), typeof(EnemyPassBy));
		Make("Propeller", new Vector3(6, 2, 6), typeof(Propeller));
		Make("Flicker", new Vector3(-6, 2, 6), typeof(Flicker), typeof(Light));
	}

	static void ThirdPerson() {
		Make("Statistics", Vector3.zero, typeof(Statistics));
		Transform player = Player(typeof(ThirdPersonPlayerControls));
		Set(MainCamera(typeof(ThirdPersonCamera)).GetComponent<ThirdPersonCamera>(), "CameraTarget", player);
		// The third-person level leaves the crate's Target null.
		Crate(null);
	}

	// The mech: the scripts look up these children by path. Guns and the laser shoot along their
	// right axis and the rocket pod along its -up, so all face where the upper body faces.
	static Transform Player(Type controls) {
		// The controls type must be a MonoBehaviour with public fields Reticle, GunShot,
		// RocketShot and the other effect fields set below.
		GameObject player = Make("Player", Vector3.zero, controls, typeof(AudioSource));
		player.tag = "Player";
		Child(player, "LowerBody", new Vector3(0, 0.3f, 0), typeof(Animation));
		GameObject upper = Child(player, "UpperBody", new Vector3(0, 0.75f, 0));
		Child(upper, "LeftGun", new Vector3(-0.3f, 0, 0.1f)).transform.localRotation = Quaternion.Euler(0, -90, 0);
		Child(upper, "RightGun", new Vector3(0.3f, 0, 0.1f)).transform.localRotation = Quaternion.Euler(0, -90, 0);
		Child(upper, "LeftGunTip", new Vector3(-0.3f, 0, 0.4f));
		Child(upper, "RightGunTip", new Vector3(0.3f, 0, 0.4f));
		Child(upper, "LaserTip", new Vector3(0, 0.2f, 0.3f));
		Child(upper, "Rocket", new Vector3(0, 0.3f, -0.1f)).transform.localRotation = Quaternion.Euler(-90, 0, 0);
		// The power-up and burn effects start with emission off.
		Child(upper, "PowerUp", new Vector3(0, 0.2f, 0.3f), typeof(ParticleEmitter)).particleEmitter.emit = false;
		for (int i = 1; i <= 5; i++)
			Child(upper, "Burn" + i, Vector3.zero, typeof(ParticleEmitter)).particleEmitter.emit = false;
		// Fetched by the controls Type because either player script may be on the object.
		MonoBehaviour script = (MonoBehaviour)player.GetComponent(controls);
		Set(script, "Reticle", Make("Reticle", Vector3.zero).transform);
		Transform gunShot = Prefab("GunShot", typeof(GunShot), typeof(Rigidbody), typeof(BoxCollider));
		// Gun shots fly straight, unlike the rocket, which keeps gravity.
		gunShot.rigidbody.useGravity = false;
		gunShot.GetComponent<BoxCollider>().size = Vector3.one * 0.1f;
		Set(script, "GunShot", gunShot);
		Transform rocket = Prefab("RocketShot", typeof(RocketShot), typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource));
		rocket.GetComponent<BoxCollider>().size = Vector3.one * 0.2f;
		Child(rocket.gameObject, "Smoke", Vector3.zero, typeof(ParticleEmitter));
		Set(script, "RocketShot", rocket);
		Set(script, "LaserShot", Prefab("LaserShot", typeof(LaserShot), typeof(LineRenderer)));
		Set(script, "GunShotMuzzle", Prefab("GunShotMuzzle"));
		Set(script, "GunShotBarrel", Prefab("GunShotBarrel", typeof(Rigidbody)));
		Set(script, "LaserShotMuzzle", Prefab("LaserShotMuzzle", typeof(ParticleEmitter)));
		Set(script, "ShieldEffect", Prefab("ShieldEffect", typeof(Shield), typeof(Renderer)));
		Set(script, "DeadEffect", Prefab("DeadEffect"));
		return player.transform;
	}

	static GameObject MainCamera(Type follow) {
		GameObject camera = Make("OverviewCamera", new Vector3(0, 8, -5), typeof(Camera), follow);
		camera.tag = "MainCamera";
		return camera;
	}

	static Transform EnemyPrefab(int type, Transform shot) {
		Transform enemy = Prefab("Enemy" + type, typeof(Enemy), typeof(Animation), typeof(BoxCollider));
		enemy.tag = "Enemy";
		BoxCollider box = enemy.GetComponent<BoxCollider>();
		box.center = new Vector3(0, 0.5f, 0);
		box.size = new Vector3(0.6f, 1, 0.6f);
		Enemy script = enemy.GetComponent<Enemy>();
		// Type 5 reuses attack type 1 and differs only in its prefab name.
		script.AttackType = type == 5 ? 1 : type;
		// A thrown shot's arc comes down about two units ahead.
		if (type == 2) script.AttackRange = 2;
		// Only the ranged types 2 and 3 get the shared EnemyShot prefab.
		if (type == 2 || type == 3) script.AttackShot = shot;
		script.DeadEnemy = Prefab("EnemyDead", typeof(EnemyDead));
		Drops(script);
		return enemy;
	}

	static void Crate(Transform player) {
		// The player may be null, as in the third-person level.
		GameObject crate = Make("Crate", new Vector3(3, 0, 3), typeof(Destructible), typeof(BoxCollider));
		crate.tag = "Destructible";
		crate.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		Destructible script = crate.GetComponent<Destructible>();
		script.Target = player;
		script.DeathEffect = Prefab("DeathEffect");
		script.DeadObject = Prefab("CrateWreck");
		Drops(script);
	}

	/// <summary>
	/// Each call makes fresh pickup prefabs, so every enemy type and the crate get their own. The
	/// GunAmmo pickup, for example, gets RocketAmmo = 0 and Repair = 0. The script needs public
	/// fields GunAmmoDroppable, RocketAmmoDroppable and RepairDroppable.
	/// </summary>
	static void Drops(MonoBehaviour script) {
		string[] kinds = { "GunAmmo", "RocketAmmo", "Repair" };
		foreach (string kind in kinds) {
			Droppable pickup = Prefab(kind, typeof(Droppable)).GetComponent<Droppable>();
			pickup.PickupEffect = Prefab("PickupEffect");
			foreach (string other in kinds)
				if (other != kind) Set(pickup, other, 0);
			Set(script, kind + "Droppable", pickup.transform);
		}
	}

	static GameObject Make(string name, Vector3 position, params Type[] components) {
		GameObject go = new GameObject(name);
		go.transform.position = position;
		// Fill runs after each AddComponent, so only fields still null after construction get
		// placeholders.
		foreach (Type type in components) Fill(go.AddComponent(type));
		return go;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] components) {
		GameObject go = Make(name, Vector3.zero, components);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		// A child of an object outside the level's objects, that is of a prefab, goes through
		// Host.Prefab as well, so it stays with its parent.
		if (!Host.Objects().Contains(parent)) Host.Prefab(go);
		return go;
	}

	static Transform Prefab(string name, params Type[] components) {
		return Host.Prefab(Make(name, Vector3.zero, components)).transform;
	}

	static void Set(Component script, string field, object value) {
		// Only public instance fields. A missing name makes GetField return null and this throw,
		// and a value of the wrong type makes SetValue throw.
		script.GetType().GetField(field).SetValue(script, value);
	}

	// The missing art: each empty texture, clip, skin and style field gets a blank stand-in named
	// after the field.
	static void Fill(Component script) {
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			// Fields that a script already initialises keep their values.
			if (f.GetValue(script) != null) continue;
			if (f.FieldType == typeof(Texture2D))
				f.SetValue(script, new Texture2D(f.Name == "HUDTexture" ? 256 : 512, f.Name == "HUDTexture" ? 256 : f.Name == "TitleTexture" ? 128 : 512) { name = f.Name });
			else if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip(f.Name));
			else if (f.FieldType == typeof(GUISkin)) f.SetValue(script, new GUISkin { name = "Skin" });
			else if (f.FieldType == typeof(GUIStyle)) f.SetValue(script, new GUIStyle(f.Name));
		}
	}
}
