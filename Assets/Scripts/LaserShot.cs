/*
 * Animates and applies a laser beam. Each frame it sets the LineRenderer width, shrinks it by 10%
 * and destroys the beam once the width falls below 0.001. It also raycasts 100 units along local
 * right; an Enemy or Destructible hit takes Damage once, guarded by its HitByLaser flag, and an
 * enemy left at zero health or less adds a laser kill to Statistics. The impact effect spawns on
 * every frame the ray hits.
 */
using UnityEngine;

[System.Serializable]
public class LaserShot : MonoBehaviour {

	public Transform LaserShotHit;
	public Transform LaserShotHitEnemy;
	public float Damage;
	public float LaserWidth;
	
	public LaserShot () {
		Damage = 1;
	}
	
	public virtual void Update () {
		(GetComponent("LineRenderer") as LineRenderer).SetWidth(LaserWidth, LaserWidth);
		// From width 1 this falls below 0.001 after 66 frames, since 0.9^66 is about 0.00095;
		// Destroy takes effect after this Update, so the raycast below still runs on that last
		// frame.
		LaserWidth *= 0.9f;
		if (LaserWidth < 0.001f) {
			Destroy(gameObject);
		}
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(transform.position, transform.right, out hit, 100)) {
			// The flag is set on the first hit, so the beam's later frames skip the damage to that
			// target.
			if (hit.collider.gameObject.tag == "Enemy" && (hit.transform.GetComponent("Enemy") as Enemy).HitByLaser == false) {
				(hit.transform.GetComponent("Enemy") as Enemy).HitByLaser = true;
				(hit.transform.GetComponent("Enemy") as Enemy).Health = (int)((hit.transform.GetComponent("Enemy") as Enemy).Health - Damage);
				if (LaserShotHitEnemy) {
					Instantiate(LaserShotHitEnemy, hit.point, transform.rotation);
				}
				if ((hit.transform.GetComponent("Enemy") as Enemy).Health <= 0) {
					(GameObject.Find("Statistics").GetComponent("Statistics") as Statistics).CurrentEnemiesKilledByLaser = (GameObject.Find("Statistics").GetComponent("Statistics") as Statistics).CurrentEnemiesKilledByLaser + 1;
				}
			}
			if (hit.collider.gameObject.tag == "Destructible" && (hit.transform.GetComponent("Destructible") as Destructible).HitByLaser == false) {
				(hit.transform.GetComponent("Destructible") as Destructible).HitByLaser = true;
				(hit.transform.GetComponent("Destructible") as Destructible).Health = (int)((hit.transform.GetComponent("Destructible") as Destructible).Health - Damage);
			}
			if (LaserShotHit) {
				Instantiate(LaserShotHit, hit.point, transform.rotation);
			}
		}
	}
	
	/// <summary>
	/// Draws the firing direction in the editor, four units along local right.
	/// </summary>
	public virtual void OnDrawGizmos () {
		Gizmos.color = Color.red;
		Gizmos.DrawRay(transform.position, transform.right * 4);
	}
}
