/*
 * Keeps lifetime game statistics in PlayerPrefs. Start loads the stored totals, scripts such as
 * RocketShot raise the public Current counters during play, and RecordStatistics merges those
 * counters in and writes every total back.
 */
using UnityEngine;

[System.Serializable]
public class Statistics : MonoBehaviour
{
    public int CurrentHighScore;

    public int CurrentHighestWave;

    public int CurrentGunShots;

    public int CurrentRocketShots;

    public int CurrentLaserShots;

    public int CurrentEnemiesKilledByGun;

    public int CurrentEnemiesKilledByRocket;

    public int CurrentEnemiesKilledByLaser;

    public int CurrentDistanceWalked;

    public float CurrentTimePlayed;

    /// <summary>
    /// The private fields hold the persisted lifetime totals, and the public Current fields hold
    /// only this session's values until RecordStatistics folds them in.
    /// </summary>
    private int HighScore;

    private int HighestWave;

    private int GunShots;

    private int RocketShots;

    private int LaserShots;

    private int EnemiesKilledByGun;

    private int EnemiesKilledByRocket;

    private int EnemiesKilledByLaser;

    private int DistanceWalked;

    private float TimePlayed;

    public virtual void Start()
    {
        // GetInt returns 0 for a missing key, so on a first run every total starts at zero.
        this.HighScore = PlayerPrefs.GetInt("HighScore");
        this.HighestWave = PlayerPrefs.GetInt("HighestWave");
        this.GunShots = PlayerPrefs.GetInt("GunShots");
        this.RocketShots = PlayerPrefs.GetInt("RocketShots");
        this.LaserShots = PlayerPrefs.GetInt("LaserShots");
        this.EnemiesKilledByGun = PlayerPrefs.GetInt("EnemiesKilledByGun");
        this.EnemiesKilledByRocket = PlayerPrefs.GetInt("EnemiesKilledByRocket");
        this.EnemiesKilledByLaser = PlayerPrefs.GetInt("EnemiesKilledByLaser");
        this.DistanceWalked = PlayerPrefs.GetInt("DistanceWalked");
        this.TimePlayed = PlayerPrefs.GetInt("TimePlayed");
    }

    public virtual void RecordStatistics()
    {
        // The best score and wave are kept as maxima, while the shot, kill, distance and time
        // counters are summed. Each call adds the Current values in full again, so two calls
        // without resetting them count a session twice.
        if (CurrentHighScore > HighScore)
            this.HighScore = this.CurrentHighScore;
        if (CurrentHighestWave > HighestWave)
            this.HighestWave = this.CurrentHighestWave;
        this.GunShots += this.CurrentGunShots;
        this.RocketShots += this.CurrentRocketShots;
        this.LaserShots += this.CurrentLaserShots;
        this.EnemiesKilledByGun += this.CurrentEnemiesKilledByGun;
        this.EnemiesKilledByRocket += this.CurrentEnemiesKilledByRocket;
        this.EnemiesKilledByLaser += this.CurrentEnemiesKilledByLaser;
        this.DistanceWalked += this.CurrentDistanceWalked;
        this.TimePlayed += this.CurrentTimePlayed;
        PlayerPrefs.SetInt("HighScore", this.HighScore);
        PlayerPrefs.SetInt("HighestWave", this.HighestWave);
        PlayerPrefs.SetInt("GunShots", this.GunShots);
        PlayerPrefs.SetInt("RocketShots", this.RocketShots);
        PlayerPrefs.SetInt("LaserShots", this.LaserShots);
        PlayerPrefs.SetInt("EnemiesKilledByGun", this.EnemiesKilledByGun);
        PlayerPrefs.SetInt("EnemiesKilledByRocket", this.EnemiesKilledByRocket);
        PlayerPrefs.SetInt("EnemiesKilledByLaser", this.EnemiesKilledByLaser);
        PlayerPrefs.SetInt("DistanceWalked", this.DistanceWalked);
        // Time is truncated on save: 125.9 accumulated seconds are stored as 125, and the fraction
        // is gone at the next Start.
        PlayerPrefs.SetInt("TimePlayed", (int)this.TimePlayed);
    }
}
