/*
 * Moves the bullet forward, removes it after about five seconds, and on touching an Enemy-tagged
 * collider lowers that Enemy's health and hides itself.
 */
using UnityEngine;

public class bullet : MonoBehaviour

{
	public float speed;
	public float maxDis;
	public float damage;
	GameObject triggerEnemy;



	//destroy bullet after 5 seconds
	void Update ()
	{
		transform.Translate (Vector3.forward * Time.deltaTime * speed);
		// maxDis counts elapsed seconds, so its starting value shortens the lifetime.
		maxDis += 1 * Time.deltaTime;
		if (maxDis >= 5)
			Destroy (gameObject);
	}



	public void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Enemy") {

			triggerEnemy = other.gameObject;
			triggerEnemy.GetComponent<Enemy> ().enemyHealth -= damage;

			// Hiding instead of destroying stops repeat hits; the timer still removes it.
			MeshRenderer bulletMesh = GetComponent<MeshRenderer> ();
			bulletMesh.enabled = false;

			SphereCollider bulletCollider = GetComponent<SphereCollider> ();
			bulletCollider.enabled = false;

		}
	}
}
