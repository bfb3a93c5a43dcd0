/*
 * Drives the main menu. Start reads ten saved statistics from PlayerPrefs, parks the title above
 * the screen and the menu below it, and speeds time up to 12. Each OnGUI call winds the time scale
 * back down, eases both images toward their rest positions and draws them. Only once the scale is
 * exactly 1 does it read the mouse: hovering one of four horizontal bands of the menu draws a
 * highlight overlay, and a click loads the game scene, opens an external page, or opens the
 * controls or statistics panel, which hides the bands until its BACK button closes it.
 */
using UnityEngine;

[System.Serializable]
public class GUIMenu : MonoBehaviour {

	public GUISkin GUIskin;
	public Texture2D TitleTexture;
	public Texture2D MENUTexture;
	public Texture2D StartTexture;
	public Texture2D ControlsTexture;
	public Texture2D StatsTexture;
	public Texture2D MoreTexture;
	public AudioClip ClickSound;
	/// <summary>
	/// Current draw position of the menu image in GUI pixels; the hover bands are measured from it,
	/// so they move with the image while it slides.
	/// </summary>
	float MENUPosX;
	float MENUPosY;
	float TitlePosX;
	float TitlePosY;
	/// <summary>
	/// While either panel flag is set the hover bands are not tested; the bands set these flags and
	/// the BACK buttons clear them.
	/// </summary>
	bool ShowControls;
	bool ShowStats;
	/// <summary>
	/// Copies of the saved statistics, read in Start and read again after RESET; the panel shows
	/// these copies, not live PlayerPrefs values.
	/// </summary>
	int HighScore;
	int HighestWave;
	int GunShots;
	int RocketShots;
	int LaserShots;
	int EnemiesKilledByGun;
	int EnemiesKilledByRocket;
	int EnemiesKilledByLaser;
	int DistanceWalked;
	float TimePlayed;
	
	public virtual void Start () {
		HighScore = PlayerPrefs.GetInt("HighScore");
		HighestWave = PlayerPrefs.GetInt("HighestWave");
		GunShots = PlayerPrefs.GetInt("GunShots");
		RocketShots = PlayerPrefs.GetInt("RocketShots");
		LaserShots = PlayerPrefs.GetInt("LaserShots");
		EnemiesKilledByGun = PlayerPrefs.GetInt("EnemiesKilledByGun");
		EnemiesKilledByRocket = PlayerPrefs.GetInt("EnemiesKilledByRocket");
		EnemiesKilledByLaser = PlayerPrefs.GetInt("EnemiesKilledByLaser");
		DistanceWalked = PlayerPrefs.GetInt("DistanceWalked");
		TimePlayed = PlayerPrefs.GetInt("TimePlayed");
		if (TitleTexture) {
			TitlePosX = Screen.width * 0.5f - TitleTexture.width * 0.5f;
			// Starting at minus its own height puts the title just above the top edge, so its
			// slide begins off screen.
			TitlePosY = -TitleTexture.height;
		}
		if (MENUTexture) {
			MENUPosX = Screen.width * 0.5f - MENUTexture.width * 0.5f;
			// Starting at Screen.height puts the menu just below the bottom edge.
			MENUPosY = Screen.height;
		}
		// The raised time scale works as the entry animation's timer; input stays locked until
		// OnGUI brings it back to 1.
		Time.timeScale = 12;
	}
	
	public virtual void OnGUI () {
		GUI.skin = GUIskin;
		// OnGUI runs once per GUI event, so the scale drops 0.1 per call rather than per frame;
		// from 12 it takes about 70 calls to reach 5, then it is snapped to exactly 1, which the
		// input check below compares against.
		if (Time.timeScale > 5) {
			Time.timeScale -= 0.1f;
		} else {
			if (Time.timeScale != 1) {
				Time.timeScale = 1;
			}
		}
		if (TitleTexture) {
			// Each call moves 2% of the remaining distance, an ease-out that nears the target
			// without landing on it; a 128-pixel title goes -128, -125.44, -122.93.
			TitlePosY -= (TitlePosY - 0) * 0.02f;
		}
		if (MENUTexture) {
			// The rest position centres the menu on 60% of screen height; with a 1000-pixel screen
			// and a 512-pixel texture the target is 600 - 256 = 344, and the first step goes from
			// 1000 to 986.88.
			MENUPosY -= (MENUPosY - (Screen.height * 0.6f - (MENUTexture.height * 0.5f))) * 0.02f;
		}
		if (TitleTexture) {
			GUI.DrawTexture(new Rect(TitlePosX, TitlePosY, 512, 128), TitleTexture);
		}
		if (MENUTexture) {
			GUI.DrawTexture(new Rect(MENUPosX, MENUPosY, 512, 512), MENUTexture);
		}
		if (Time.timeScale == 1) {
			if (!ShowControls && !ShowStats) {
				// Bands span 10% to 50% of screen width past the menu's left edge; vertically they
				// are offsets from MENUPosY in fractions of screen height with strict bounds, so a
				// pointer exactly on a boundary highlights nothing.
				if (Input.mousePosition.x > MENUPosX + Screen.width * 0.1f) {
					if (Input.mousePosition.x < MENUPosX + Screen.width * 0.5f) {
						if (Input.mousePosition.y > MENUPosY + Screen.height * 0.45f && Input.mousePosition.y < MENUPosY + Screen.height * 0.6f) {
							if (StartTexture) {
								// Highlight overlays use the menu's own rect so they sit exactly
								// over it.
								GUI.DrawTexture(new Rect(MENUPosX, MENUPosY, 512, 512), StartTexture);
							}
							// GetKeyDown holds through every OnGUI call of the frame, so the click
							// is taken in the repaint pass alone and the scene load is requested
							// once.
							if (Input.GetKeyDown("mouse 0") && Event.current.type == EventType.Repaint) {
								audio.PlayOneShot(ClickSound);
								Application.LoadLevel("game");
							}
						} else if (Input.mousePosition.y > MENUPosY + Screen.height * 0.3f && Input.mousePosition.y < MENUPosY + Screen.height * 0.45f) {
							if (ControlsTexture) {
								GUI.DrawTexture(new Rect(MENUPosX, MENUPosY, 512, 512), ControlsTexture);
							}
							// Controls and Stats react to a held button, but the flag check lets
							// the sound and the toggle happen once, and after that the bands are
							// no longer tested.
							if (Input.GetKey("mouse 0")) {
								if (!ShowControls) {
									audio.PlayOneShot(ClickSound);
									ShowControls = true;
								}
							}
						} else if (Input.mousePosition.y > MENUPosY + Screen.height * 0.1f && Input.mousePosition.y < MENUPosY + Screen.height * 0.3f) {
							if (StatsTexture) {
								GUI.DrawTexture(new Rect(MENUPosX, MENUPosY, 512, 512), StatsTexture);
							}
							if (Input.GetKey("mouse 0")) {
								if (!ShowStats) {
									audio.PlayOneShot(ClickSound);
									ShowStats = true;
								}
							}
						} else if (Input.mousePosition.y > MENUPosY + Screen.height * -0.15f && Input.mousePosition.y < MENUPosY + Screen.height * 0.1f) {
							if (MoreTexture) {
								GUI.DrawTexture(new Rect(MENUPosX, MENUPosY, 512, 512), MoreTexture);
							}
							if (Input.GetKeyDown("mouse 0") && Event.current.type == EventType.Repaint) {
								audio.PlayOneShot(ClickSound);
								Application.OpenURL("http://www.gameportal.example/more");
							}
						}
					}
				}
			}
			if (ShowControls) {
				GUI.Box(new Rect(Screen.width * 0.5f - 400, Screen.height * 0.5f - 200, 800, 400), "PLAYER CONTROLS" + "\nMove with W/A/S/D. You can move around in 8 directions." + "\nSpin the Mouse Wheel or press 1/2/3 to switch weapons." + "\nHold Left Mouse Button (LMB) to Fire the Gun or Rocket." + "\nHold LMB to power up laser,then release to shoot." + "\nHOW TO SURVIVE" + "\nFight wave after wave of monsters. Keep moving to avoid being hit" + "\nYour shield will protect you from projectiles, but not from melee attacks." + "\nYour shield recharges over time, but not your Health." + "\nPick Up repair kits from enemies. You can also pick up Gun/Rocket Ammo.");
				// Clearing the flag lets the menu bands respond again on the next call.
				if (GUI.Button(new Rect(Screen.width * 0.1f - 50, Screen.height * 0.9f - 50, 100, 100), "BACK")) {
					audio.PlayOneShot(ClickSound);
					ShowControls = false;
				}
			}
			if (ShowStats) {
				// The stored distance is divided by ten and shown as metres, and the stored time
				// is divided by sixty and shown as minutes, each rounded.
				GUI.Box(new Rect(Screen.width * 0.5f - 200, Screen.height * 0.5f - 200, 400, 400), "Highest Score " + HighScore + "\nHighest Wave " + HighestWave + "\nBullets Fired " + GunShots + "\nRockets Launched " + RocketShots + "\nLasers Unleashed " + LaserShots + "\nEnemies Shredded " + EnemiesKilledByGun + "\nEnemies Blown to pieces " + EnemiesKilledByRocket + "\nEnemies Melted " + EnemiesKilledByLaser + "\nDistance Walked " + Mathf.Round(DistanceWalked / 10) + " m" + "\nTime Spent Playing " + Mathf.Round(TimePlayed / 60) + " minutes");
				if (GUI.Button(new Rect(Screen.width * 0.9f - 50, Screen.height * 0.9f - 50, 100, 100), "RESET")) {
					audio.PlayOneShot(ClickSound);
					// RESET zeroes all ten keys and then reads them back, so the panel shows the
					// cleared values on the same call.
					PlayerPrefs.SetInt("HighScore", 0);
					PlayerPrefs.SetInt("HighestWave", 0);
					PlayerPrefs.SetInt("GunShots", 0);
					PlayerPrefs.SetInt("RocketShots", 0);
					PlayerPrefs.SetInt("LaserShots", 0);
					PlayerPrefs.SetInt("EnemiesKilledByGun", 0);
					PlayerPrefs.SetInt("EnemiesKilledByRocket", 0);
					PlayerPrefs.SetInt("EnemiesKilledByLaser", 0);
					PlayerPrefs.SetInt("DistanceWalked", 0);
					PlayerPrefs.SetInt("TimePlayed", 0);
					HighScore = PlayerPrefs.GetInt("HighScore");
					HighestWave = PlayerPrefs.GetInt("HighestWave");
					GunShots = PlayerPrefs.GetInt("GunShots");
					RocketShots = PlayerPrefs.GetInt("RocketShots");
					LaserShots = PlayerPrefs.GetInt("LaserShots");
					EnemiesKilledByGun = PlayerPrefs.GetInt("EnemiesKilledByGun");
					EnemiesKilledByRocket = PlayerPrefs.GetInt("EnemiesKilledByRocket");
					EnemiesKilledByLaser = PlayerPrefs.GetInt("EnemiesKilledByLaser");
					DistanceWalked = PlayerPrefs.GetInt("DistanceWalked");
					TimePlayed = PlayerPrefs.GetInt("TimePlayed");
				}
				if (GUI.Button(new Rect(Screen.width * 0.1f - 50, Screen.height * 0.9f - 50, 100, 100), "BACK")) {
					audio.PlayOneShot(ClickSound);
					ShowStats = false;
				}
			}
		}
	}
}
