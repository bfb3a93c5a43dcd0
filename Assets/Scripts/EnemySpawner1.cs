/*
 * Drives waves of five enemy types. Each intermission of LevelDelay seconds ends by raising
 * CurrentLevel and calling LevelSetup, which fills and shuffles a queue of prefabs. Update then
 * pops one entry every SpawnDelay seconds and places it at a SpawnPoint-tagged object chosen at
 * that moment. The wave counts as cleared when the queue is empty and no Enemy-tagged object is
 * left. Statistics are recorded before the win scene at LastLevel, and before the delayed lose
 * scene when player health reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class EnemySpawner1 : MonoBehaviour
{
	public Transform Target;
	public Transform Enemy1;
	public Transform Enemy2;
	public Transform Enemy3;
	public Transform Enemy4;
	public Transform Enemy5;
	public int CurrentLevel = 1;
	public int LastLevel = 10;
	public int Enemy1CountStart = 20;
	public int Enemy1CountIncrease = 5;
	public int Enemy2CountStart = 20;
	public int Enemy2CountIncrease = 5;
	public int Enemy3CountStart = 20;
	public int Enemy3CountIncrease = 5;
	public int Enemy4CountStart = 20;
	public int Enemy4CountIncrease = 5;
	public int Enemy5CountStart = 20;
	public int Enemy5CountIncrease = 5;
	public float SpawnDelayStart = 5;
	public float SpawnDelayDecrease = 0.2f;
	public float LevelDelay = 3;
	public AudioClip NewWaveSound;
	private float TimeSinceLevelDelay;
	private int Enemy1Count;
	private int Enemy2Count;
	private int Enemy3Count;
	private int Enemy4Count;
	private int Enemy5Count;
	private float SpawnDelay;
	private bool NoMoreEnemies;
	private float TimeSinceLastSpawn;
	private object EnemyCopy;
	private UnityScript.Lang.Array SpawnPoints;
	private System.Object RandomSpawnPoint;
	private UnityScript.Lang.Array SpawnOrder = new UnityScript.Lang.Array();
	private int SpawnIndex;
	private bool EnemiesSpawning;
	private bool StartNewLevel;
	private UnityScript.Lang.Array EnemiesLeft = new UnityScript.Lang.Array();
	private bool Firstlevel = true;
	private bool GameLost;
	public GUISkin GUIskin;
	private float GUIbar1Height;
	private float GUIbar2Height;
	
	public virtual void Start ()
	{
		// LevelSetup clears SpawnOrder first, so the queue filled here is replaced when Update
		// raises CurrentLevel for the first wave.
		LevelSetup();
	}
	
	public virtual void Update ()
	{
		// The timer is reset only when a wave is cleared; during a wave StartNewLevel keeps the
		// block below from starting another.
		TimeSinceLevelDelay += Time.deltaTime;
		if (TimeSinceLevelDelay > LevelDelay)
		{
			if (!StartNewLevel)
			{
				// When an intermission ends with CurrentLevel already at LastLevel, the win scene
				// is loaded instead of a new wave.
				if (CurrentLevel < LastLevel)
				{
					if (Firstlevel)
					{
						Firstlevel = false;
					}
					StartNewLevel = true;
					CurrentLevel++;
					LevelSetup();
					EnemiesSpawning = true;
					audio.PlayOneShot(NewWaveSound);
				}
				else
				{
					GameObject.Find("Statistics").GetComponent<Statistics>().RecordStatistics();
					Application.LoadLevel("win");
				}
			}
		}
		
		if (EnemiesSpawning)
		{
			TimeSinceLastSpawn += Time.deltaTime;
			// After the queue empties the spawn timer is left running, so the emptiness check
			// repeats every frame and the next wave spawns its first enemy at once.
			if (TimeSinceLastSpawn > SpawnDelay)
			{
				if (SpawnOrder.length > 0)
				{
					TimeSinceLastSpawn = 0;
					// Spawn points are looked up again for every spawn, so the choice follows
					// whichever tagged points exist at that moment.
					SpawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
					// Rounding Random.value times the last index gives an index from 0 to the last
					// one; with 5 points the product spans 0 to 4.
					RandomSpawnPoint = SpawnPoints[System.Convert.ToInt32(Mathf.Round(UnityEngine.Random.value * (SpawnPoints.length - 1)))];
					EnemyCopy = UnityEngine.Object.Instantiate((UnityEngine.Object)SpawnOrder.Pop(), ((GameObject)RandomSpawnPoint).transform.position, Quaternion.identity);
					((Transform)EnemyCopy).GetComponent<Enemy>().Target = Target;
				}
				else
				{
					NoMoreEnemies = true;
					EnemiesLeft = GameObject.FindGameObjectsWithTag("Enemy");
					// A wave ends only when no Enemy-tagged objects remain in the scene, not when
					// spawning stops.
					if (EnemiesLeft.length == 0)
					{
						TimeSinceLevelDelay = 0;
						EnemiesSpawning = false;
						StartNewLevel = false;
						NoMoreEnemies = false;
						GameObject.Find("Statistics").GetComponent<Statistics>().CurrentHighestWave = CurrentLevel;
					}
				}
			}
		}
		
		// The GameLost flag keeps statistics recording and LoseGame to a single run.
		if (Target && Target.GetComponent<PlayerControls>().Health <= 0 && !GameLost)
		{
			GameLost = true;
			GameObject.Find("Statistics").GetComponent<Statistics>().RecordStatistics();
			StartCoroutine(LoseGame());
		}
	}
	
	public virtual void LevelSetup ()
	{
		SpawnOrder.Clear();
		// Each count is the start value plus the increase per level after the first, e.g. 20 + 5 ×
		// (4 − 1) = 35 at level 4.
		Enemy1Count = Enemy1CountStart + Enemy1CountIncrease * (CurrentLevel - 1);
		Enemy2Count = Enemy2CountStart + Enemy2CountIncrease * (CurrentLevel - 1);
		Enemy3Count = Enemy3CountStart + Enemy3CountIncrease * (CurrentLevel - 1);
		Enemy4Count = Enemy4CountStart + Enemy4CountIncrease * (CurrentLevel - 1);
		Enemy5Count = Enemy5CountStart + Enemy5CountIncrease * (CurrentLevel - 1);
		// Defaults give 5 − 0.2 × 3 = 4.4 seconds between spawns at level 4.
		SpawnDelay = SpawnDelayStart - SpawnDelayDecrease * (CurrentLevel - 1);
		UnityScript.Lang.Array SpawnArray = new UnityScript.Lang.Array(Enemy1, Enemy2, Enemy3, Enemy4, Enemy5);
		UnityScript.Lang.Array EnemyCountArray = new UnityScript.Lang.Array(Enemy1Count, Enemy2Count, Enemy3Count, Enemy4Count, Enemy5Count);
		for (int i = 0; i < EnemyCountArray.length; i++)
		{
			while ((int)EnemyCountArray[i] > 0)
			{
				SpawnOrder.Push(SpawnArray[i]);
				EnemyCountArray[i] = (int)EnemyCountArray[i] - 1;
			}
		}
		
		// Walks the queue from its end and swaps each slot with a random slot below it, mixing the
		// enemy types.
		for (int i = (SpawnOrder.length - 1); i > 0; i--)
		{
			int RandPos = UnityEngine.Random.Range(0, i);
			System.Object Temp = SpawnOrder[i];
			SpawnOrder[i] = SpawnOrder[RandPos];
			SpawnOrder[RandPos] = Temp;
		}
		
	}

	public virtual IEnumerator LoseGame ()
	{
		yield return new WaitForSeconds(3);
		Application.LoadLevel("lose");
	}
	
	public virtual void OnGUI ()
	{
		GUI.skin = GUIskin;
		GUI.Box(new Rect(0, (Screen.height * 0.8f), Screen.width, GUIbar1Height), "E N E M I E S   A N N I H I L A T E D !", new GUIStyle("Wave"));
		GUI.Box(new Rect(0, (Screen.height * 0.8f), Screen.width, GUIbar2Height), ("P R E P A R E  F O R   W A V E  " + (CurrentLevel + 1)), new GUIStyle("Wave"));
		if (!Firstlevel)
		{
			// The first banner eases toward 64 by 5% of the gap per OnGUI call during the first
			// fifth of the intermission, then shrinks by 20% per call between 30% and 50% of it.
			if (TimeSinceLevelDelay < (LevelDelay * 0.2f))
			{
				GUIbar1Height = GUIbar1Height - (GUIbar1Height - 64) * 0.05f;
			}
			else
			{
				if (TimeSinceLevelDelay >= (LevelDelay * 0.3f))
				{
					if (TimeSinceLevelDelay < (LevelDelay * 0.5f))
					{
						GUIbar1Height = GUIbar1Height - (GUIbar1Height - 0) * 0.2f;
					}
				}
				
			}
			
		}
		
		// The second banner, announcing the next wave number, grows between 50% and 70% of
		// LevelDelay and shrinks between 80% and 100%.
		if (CurrentLevel < LastLevel)
		{
			if (TimeSinceLevelDelay >= (LevelDelay * 0.5f) && TimeSinceLevelDelay < (LevelDelay * 0.7f))
			{
				GUIbar2Height = GUIbar2Height - (GUIbar2Height - 64) * 0.05f;
			}
			else
			{
				if (TimeSinceLevelDelay >= (LevelDelay * 0.8f))
				{
					if (TimeSinceLevelDelay < LevelDelay)
					{
						GUIbar2Height = GUIbar2Height - (GUIbar2Height - 0) * 0.2f;
					}
				}
				
			}
			
		}
		
	}
}
