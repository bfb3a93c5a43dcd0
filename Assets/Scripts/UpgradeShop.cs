/*
 * Sells stat upgrades to the player's PlayerControls in exchange for its HighScore, using an
 * immediate-mode GUI that is rebuilt on every OnGUI call. Start turns each upgrade's cost into
 * display text. OnGUI shows a hint once the score reaches 3000, and while the player is paused it
 * draws six buy buttons, each with the current stat and cost beside it. A purchase raises the
 * stat, uses up one level of that upgrade and deducts the cost from both the player and the
 * Statistics object found by name.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeShop : MonoBehaviour
{
	/// <summary>
	/// Object whose PlayerControls is read and upgraded; while it is unassigned or destroyed,
	/// nothing is drawn.
	/// </summary>
	public Transform Target;
	
	/// <summary>
	/// Each upgrade has three settings: the amount added per purchase, the score cost per purchase,
	/// and how many purchases remain. The remaining count is decremented at runtime, so it also
	/// holds the shop's state.
	/// </summary>
	public float MaxHealthIncrease = 10;
	public int MaxHealthIncreaseCost = 1000;
	public int MaxHealthIncreaseLevels = 4;
	
	public float MaxShieldIncrease = 5;
	public int MaxShieldIncreaseCost = 800;
	public int MaxShieldIncreaseLevels = 4;
	
	public float MaxSpeedIncrease = 0.1f;
	public int MaxSpeedIncreaseCost = 2000;
	public int MaxSpeedIncreaseLevels = 4;
	
	public float GunDamageIncrease = 1;
	public int GunDamageIncreaseCost = 2000;
	public int GunDamageIncreaseLevels = 3;
	
	public float RocketDamageIncrease = 5;
	public int RocketDamageIncreaseCost = 4000;
	public int RocketDamageIncreaseLevels = 3;

	public float LaserDamageIncrease = 2;
	public int LaserDamageIncreaseCost = 3000;
	public int LaserDamageIncreaseLevels = 4;
	
	/// <summary>
	/// These clips are optional; each one plays through the component's audio source only when it
	/// is assigned.
	/// </summary>
	public AudioClip UpgradeSound;
	public AudioClip ErrorSound;
	public AudioClip ClickSound;
	
	/// <summary>
	/// Cost texts are filled from the cost fields in Start and replaced by "MAX" when an upgrade
	/// runs out, so cost edits made after Start do not change what is shown.
	/// </summary>
	private string MaxHealthCostString;
	private string MaxShieldCostString;
	private string MaxSpeedCostString;
	private string GunDamageCostString;
	private string RocketDamageCostString;
	private string LaserDamageCostString;
	
	public GUISkin GUIskin;
	/// <summary>
	/// Each rect subtracts half a width so the element is centered on its screen fraction.
	/// </summary>
	private float ButtonWidth = 200;
	private float CostWidth = 100;
	
	
	
	
	
	// Use this for initialization
	void Start () 
	{
		// Runs once before the first OnGUI, so the cost column has text from the first frame.
		MaxHealthCostString = MaxHealthIncreaseCost.ToString();
		MaxShieldCostString = MaxShieldIncreaseCost.ToString();
		MaxSpeedCostString = MaxSpeedIncreaseCost.ToString();
		GunDamageCostString = GunDamageIncreaseCost.ToString();
		RocketDamageCostString = RocketDamageIncreaseCost.ToString();
		LaserDamageCostString = LaserDamageIncreaseCost.ToString();
	}
	
	
	
	
	
	
	
	void OnGUI () 
	{
		if(Target)
		{
			GUI.skin = GUIskin;
			
			// The hint needs a score of at least 3000 and a positive sum of remaining levels.
			// Purchases never push a level below 0, so the hint disappears once every upgrade is
			// bought out.
			if(Target.GetComponent<PlayerControls>().HighScore>=3000 && (MaxHealthIncreaseLevels+MaxShieldIncreaseLevels+MaxSpeedIncreaseLevels+GunDamageIncreaseLevels+RocketDamageIncreaseLevels+LaserDamageIncreaseLevels) > 0)
				GUI.Label(new Rect(Screen.width*0.21f, Screen.height*0.02f,400,60), "Press R or P for Upgrade Shop");
			
			// The panel is drawn only while PlayerControls reports paused. Rows sit at 25% to 75%
			// of screen height in 10% steps, with buttons at 35% width, current values at 55% and
			// costs at 70%. Each row is 60 pixels tall and centered by the -30 offset.
			if(Target.GetComponent<PlayerControls>().AreWePaused == true)
			{
				GUI.Box(new Rect(Screen.width*0.5f-250, Screen.height*0.5f-200,500,400), "");
				GUI.Box(new Rect(Screen.width*0.5f-90, Screen.height*0.1f-30,180,60), "UPGRADE SHOP");
				
				GUI.Box(new Rect(Screen.width*0.55f-CostWidth*0.5f, Screen.height*0.25f-30,CostWidth,60), Target.GetComponent<PlayerControls>().MaxHealth.ToString());
				GUI.Box(new Rect(Screen.width*0.55f-CostWidth*0.5f, Screen.height*0.35f-30,CostWidth,60), Target.GetComponent<PlayerControls>().MaxShield.ToString());
				GUI.Box(new Rect(Screen.width*0.55f-CostWidth*0.5f, Screen.height*0.45f-30,CostWidth,60), Target.GetComponent<PlayerControls>().MaxSpeedX.ToString());
				GUI.Box(new Rect(Screen.width*0.55f-CostWidth*0.5f, Screen.height*0.55f-30,CostWidth,60), Target.GetComponent<PlayerControls>().GunShotDamage.ToString());
				GUI.Box(new Rect(Screen.width*0.55f-CostWidth*0.5f, Screen.height*0.65f-30,CostWidth,60), Target.GetComponent<PlayerControls>().RocketShotDamage.ToString());
				GUI.Box(new Rect(Screen.width*0.55f-CostWidth*0.5f, Screen.height*0.75f-30,CostWidth,60), Target.GetComponent<PlayerControls>().LaserShotMaxDamage.ToString());
				
				
				GUI.Box(new Rect(Screen.width*0.7f-CostWidth*0.5f, Screen.height*0.25f-30,CostWidth,60), MaxHealthCostString);
				GUI.Box(new Rect(Screen.width*0.7f-CostWidth*0.5f, Screen.height*0.35f-30,CostWidth,60), MaxShieldCostString);
				GUI.Box(new Rect(Screen.width*0.7f-CostWidth*0.5f, Screen.height*0.45f-30,CostWidth,60), MaxSpeedCostString);
				GUI.Box(new Rect(Screen.width*0.7f-CostWidth*0.5f, Screen.height*0.55f-30,CostWidth,60), GunDamageCostString);
				GUI.Box(new Rect(Screen.width*0.7f-CostWidth*0.5f, Screen.height*0.65f-30,CostWidth,60), RocketDamageCostString);
				GUI.Box(new Rect(Screen.width*0.7f-CostWidth*0.5f, Screen.height*0.75f-30,CostWidth,60), LaserDamageCostString);
				
				
				
				
				// Example with the defaults: a score of 2500 passes the check (2500 >= 1000, 4
				// levels left). MaxHealth grows by 10, levels drop to 3 and both scores drop to
				// 1500. The fourth purchase leaves 0 levels and shows "MAX", and later clicks fail
				// the level check.
				if(GUI.Button(new Rect(Screen.width*0.35f-ButtonWidth*0.5f, Screen.height*0.25f-30,ButtonWidth,60), "MAX HEALTH"))
				{
					if(Target.GetComponent<PlayerControls>().HighScore >= MaxHealthIncreaseCost && MaxHealthIncreaseLevels>0)
					{
						Target.GetComponent<PlayerControls>().MaxHealth+=MaxHealthIncrease;
						// Health is refilled to the new maximum rather than only raised by the
						// increase.
						Target.GetComponent<PlayerControls>().Health = Target.GetComponent<PlayerControls>().MaxHealth;
						
						MaxHealthIncreaseLevels-=1;
						
						if(Target)
							Target.GetComponent<PlayerControls>().HighScore-=MaxHealthIncreaseCost;
						// The Statistics copy of the score is reduced too, so the two totals stay
						// in step. This requires a GameObject named "Statistics" carrying that
						// component in the scene.
						GameObject.Find("Statistics").GetComponent<Statistics>().CurrentHighScore-=MaxHealthIncreaseCost;
						
						if(UpgradeSound)
							audio.PlayOneShot(UpgradeSound);
						
						// On the last purchase the cost text becomes "MAX" and the click clip
						// plays on top of the upgrade clip.
						if(MaxHealthIncreaseLevels <= 0)
						{
							MaxHealthCostString = "MAX";
							if(ClickSound)
								audio.PlayOneShot(ClickSound);
						}
					}
					else
					{
						// Reached when the score is below the cost or no levels remain; only the
						// error clip plays and nothing else changes.
						if(ErrorSound)
								audio.PlayOneShot(ErrorSound);
					}
				}
				
				if(GUI.Button(new Rect(Screen.width*0.35f-ButtonWidth*0.5f, Screen.height*0.35f-30,ButtonWidth,60), "MAX SHIELD"))
				{
					if(Target.GetComponent<PlayerControls>().HighScore >= MaxShieldIncreaseCost && MaxShieldIncreaseLevels>0)
					{
						Target.GetComponent<PlayerControls>().MaxShield+=MaxShieldIncrease;
						// Shield is refilled to its new maximum, the same way health is.
						Target.GetComponent<PlayerControls>().Shield = Target.GetComponent<PlayerControls>().MaxShield;
						
						MaxShieldIncreaseLevels-=1;
						
						if(Target)
							Target.GetComponent<PlayerControls>().HighScore-=MaxShieldIncreaseCost;
						GameObject.Find("Statistics").GetComponent<Statistics>().CurrentHighScore-=MaxShieldIncreaseCost;
						
						if(UpgradeSound)
							audio.PlayOneShot(UpgradeSound);
						
						if(MaxShieldIncreaseLevels <= 0)
						{
							MaxShieldCostString = "MAX";
							if(ClickSound)
								audio.PlayOneShot(ClickSound);
						}
					}
					else
					{
						if(ErrorSound)
								audio.PlayOneShot(ErrorSound);
					}
				}
				
				if(GUI.Button(new Rect(Screen.width*0.35f-ButtonWidth*0.5f, Screen.height*0.45f-30,ButtonWidth,60), "MAX SPEED"))
				{
					if(Target.GetComponent<PlayerControls>().HighScore >= MaxSpeedIncreaseCost && MaxSpeedIncreaseLevels>0)
					{
						// Both axis limits rise by the same amount, though the value column shows
						// only MaxSpeedX.
						Target.GetComponent<PlayerControls>().MaxSpeedX+=MaxSpeedIncrease;
						Target.GetComponent<PlayerControls>().MaxSpeedY+=MaxSpeedIncrease;
						
						MaxSpeedIncreaseLevels-=1;
						
						if(Target)
							Target.GetComponent<PlayerControls>().HighScore-=MaxSpeedIncreaseCost;
						GameObject.Find("Statistics").GetComponent<Statistics>().CurrentHighScore-=MaxSpeedIncreaseCost;
						
						if(UpgradeSound)
							audio.PlayOneShot(UpgradeSound);
						
						if(MaxSpeedIncreaseLevels <= 0)
						{
							MaxSpeedCostString = "MAX";
							if(ClickSound)
								audio.PlayOneShot(ClickSound);
						}
					}
					else
					{
						if(ErrorSound)
								audio.PlayOneShot(ErrorSound);
					}
				}
				
				
				
				
				if(GUI.Button(new Rect(Screen.width*0.35f-ButtonWidth*0.5f, Screen.height*0.55f-30,ButtonWidth,60), "GUN DAMAGE"))
				{
					if(Target.GetComponent<PlayerControls>().HighScore >= GunDamageIncreaseCost && GunDamageIncreaseLevels>0)
					{
						// Weapon upgrades change only the damage value; unlike health and shield,
						// there is no refill step.
						Target.GetComponent<PlayerControls>().GunShotDamage+=GunDamageIncrease;
						
						GunDamageIncreaseLevels-=1;
						
						if(Target)
							Target.GetComponent<PlayerControls>().HighScore-=GunDamageIncreaseCost;
						GameObject.Find("Statistics").GetComponent<Statistics>().CurrentHighScore-=GunDamageIncreaseCost;
						
						if(UpgradeSound)
							audio.PlayOneShot(UpgradeSound);
						
						if(GunDamageIncreaseLevels <= 0)
						{
							GunDamageCostString = "MAX";
							if(ClickSound)
								audio.PlayOneShot(ClickSound);
						}
					}
					else
					{
						if(ErrorSound)
								audio.PlayOneShot(ErrorSound);
					}
				}
				
				
				if(GUI.Button(new Rect(Screen.width*0.35f-ButtonWidth*0.5f, Screen.height*0.65f-30,ButtonWidth,60), "ROCKET DAMAGE"))
				{
					if(Target.GetComponent<PlayerControls>().HighScore >= RocketDamageIncreaseCost && RocketDamageIncreaseLevels>0)
					{
						Target.GetComponent<PlayerControls>().RocketShotDamage+=RocketDamageIncrease;
						
						RocketDamageIncreaseLevels-=1;
						
						if(Target)
							Target.GetComponent<PlayerControls>().HighScore-=RocketDamageIncreaseCost;
						GameObject.Find("Statistics").GetComponent<Statistics>().CurrentHighScore-=RocketDamageIncreaseCost;
						
						if(UpgradeSound)
							audio.PlayOneShot(UpgradeSound);
						
						if(RocketDamageIncreaseLevels <= 0)
						{
							RocketDamageCostString = "MAX";
							if(ClickSound)
								audio.PlayOneShot(ClickSound);
						}
					}
					else
					{
						if(ErrorSound)
								audio.PlayOneShot(ErrorSound);
					}
				}
				
				
				
				
				if(GUI.Button(new Rect(Screen.width*0.35f-ButtonWidth*0.5f, Screen.height*0.75f-30,ButtonWidth,60), "LASER DAMAGE"))
				{
					if(Target.GetComponent<PlayerControls>().HighScore >= LaserDamageIncreaseCost && LaserDamageIncreaseLevels>0)
					{
						Target.GetComponent<PlayerControls>().LaserShotMaxDamage+=LaserDamageIncrease;
						
						LaserDamageIncreaseLevels-=1;
						
						if(Target)
							Target.GetComponent<PlayerControls>().HighScore-=LaserDamageIncreaseCost;
						GameObject.Find("Statistics").GetComponent<Statistics>().CurrentHighScore-=LaserDamageIncreaseCost;
						
						if(UpgradeSound)
							audio.PlayOneShot(UpgradeSound);
						
						if(LaserDamageIncreaseLevels <= 0)
						{
							LaserDamageCostString = "MAX";
							if(ClickSound)
								audio.PlayOneShot(ClickSound);
						}
					}
					else
					{
						if(ErrorSound)
								audio.PlayOneShot(ErrorSound);
					}
				}
				
				
				
				if(GUI.Button(new Rect(Screen.width*0.5f-50, Screen.height*0.9f-50,100,100), "BACK"))
				{
					// Clearing the flag hides the panel on the next GUI pass, and a time scale of
					// 1 lets the game run at normal speed.
					Target.GetComponent<PlayerControls>().AreWePaused = false;
					Time.timeScale = 1;
					
					if(ClickSound)
							audio.PlayOneShot(ClickSound);
				}
			}
		}
	}
}
