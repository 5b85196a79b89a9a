using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy : MonoBehaviour

{
	//the script has refference of the player + tracks when the player is in range + deals attackDamage to the player on each attack and destroys itself when its health runs out.//

	GameObject player;
	Player playerHealth;
	Animator Enemyanim;
	public Transform other;
	public float enemyHealth;
	public float timeBetweenAttacks = 0.5f;
	public int attackDamage = 10;
	public float pointToGive;
	public float distance;
	float timer;
	bool playerInRange;

	void Awake ()
	{
		player = GameObject.FindGameObjectWithTag ("Player");
		// A tagged Player with a Player component must exist when this enemy wakes.
		playerHealth = player.GetComponent<Player> ();
	}
		

	void Start ()
	{
		//get animation
		Enemyanim = GetComponent<Animator> ();
		player = GameObject.FindWithTag ("Player");
	}


		
	void Update ()
	{  
		//timer added
		timer += Time.deltaTime;
		// Distance is measured from the assigned transform, which must be set in the inspector.
		distance = Vector3.Distance (player.transform.position, other.transform.position);
		//run when the timer is >= the time between the attacks and the distance between player and the enemy is <= 2
		if (timer >= timeBetweenAttacks && distance <= 2) {
			Attack (); //attack
		}
		//if the player's health is less than or equal to 0, log the death
		if (playerHealth.currentHealth <= 0) {
			Debug.Log ("Death");
		}
		//if enemy health is less = 0 run the die method
		if (enemyHealth <= 0) { 
			Die ();
		}

			
	}

	void OnTriggerEnter (Collider other)
	{
		//when the player enters the trigger collider, player is in range
		if (other.gameObject == player) {
			playerInRange = true;
		}
	}


	void OnTriggerExit (Collider other)
	{
		//when the player is not in range
		if (other.gameObject == player) {
			playerInRange = false;

		}
	}
		


	void Attack ()
	{
		//new loop started = reset the time
		timer = 0f;
		//if the player is alive, deal attackDamage to the player
		if (playerHealth.currentHealth > 0) {
			Debug.Log ("took 1 damage");
			playerHealth.TakeDamage (attackDamage);
		}


	}

	public void Die ()
	{
		//once the enemy has died, destroy it and give the points to the player
		MonoBehaviour.print ("Enemy" + gameObject.name + "has died");
		// Destroy takes effect after this frame's updates, so the points are still added.
		Destroy (gameObject);
		Player.points += pointToGive;




	}



}
