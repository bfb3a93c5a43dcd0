/*
 * Handles a bullet that is destroyed on its first collision or after DestroyAfter seconds. On
 * impact it orients a hit effect along the first contact's normal, subtracts Damage from a struck
 * Enemy or Destructible, and adds a gun kill to Statistics when the enemy's health ends at or
 * below zero.
 */
using UnityEngine;

[System.Serializable]
public class GunShot : MonoBehaviour {

	public float DestroyAfter;
	public float Damage;
	public Transform GunShotHit;
	public Transform GunShotHitEnemy;
	
	public GunShot () {
		DestroyAfter = 3;
		Damage = 1;
	}
	
	public virtual void Start () {
		Destroy(gameObject, DestroyAfter);
	}
	
	public virtual void OnCollisionEnter (Collision collision) {
		ContactPoint contact = collision.contacts[0];
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
		Vector3 position = contact.point;
		if (collision.collider.tag == "Enemy") {
			(collision.transform.GetComponent("Enemy") as Enemy).Health = (int)((collision.transform.GetComponent("Enemy") as Enemy).Health - Damage);
			if (GunShotHitEnemy) {
				Instantiate(GunShotHitEnemy, position, rotation);
			}
			if ((collision.transform.GetComponent("Enemy") as Enemy).Health <= 0) {
				(GameObject.Find("Statistics").GetComponent("Statistics") as Statistics).CurrentEnemiesKilledByGun = (GameObject.Find("Statistics").GetComponent("Statistics") as Statistics).CurrentEnemiesKilledByGun + 1;
			}
		} else {
			if (GunShotHit) {
				Instantiate(GunShotHit, position, rotation);
			}
		}
		if (collision.collider.tag == "Destructible") {
			(collision.transform.GetComponent("Destructible") as Destructible).Health = (int)((collision.transform.GetComponent("Destructible") as Destructible).Health - Damage);
		}
		Destroy(gameObject);
	}
}
