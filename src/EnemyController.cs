using UnityEngine;
using UnityEngine.AI;

public class EnemyController : MonoBehaviour

{
	float moveSpeed; // not used
	public Player thePlayer;
	Transform target;
	NavMeshAgent navAgent;


	void Start ()
	{
		//get the rigidbody, look for the player object, take the target from the PlayerManager and get the navmesh agent that moves the enemy to the player
		Rigidbody rb;

		rb = GetComponent<Rigidbody> ();

		thePlayer = FindObjectOfType<Player> ();

		// PlayerManager.instance must be set before this Start runs.
		target = PlayerManager.instance.player.transform;

		navAgent = GetComponent<NavMeshAgent> ();
	}

	void Update ()
	{
		transform.LookAt (thePlayer.transform.position);
		float distance = Vector3.Distance (target.position, transform.position); 
		// The destination is set every frame so the agent follows a moving player.
		navAgent.SetDestination (target.transform.position);
		//when distance between player + enemy <= the nav agent's stopping distance
		if (distance <= navAgent.stoppingDistance) {
			//if it has reached the player, it will face the player
			FaceTarget ();
		}
	}

	void FaceTarget ()
	{
		//the direction between the target and the enemy, made by subtraction
		Vector3 direction = (target.position - transform.position).normalized;
		//slowly rotates the enemy to the player
		Quaternion lookRotation = Quaternion.LookRotation (new Vector3 (direction.x, 0, direction.z));
		// Each frame closes a fraction deltaTime * 2 of the remaining angle, about 3.3% at 60 fps.
		transform.rotation = Quaternion.Slerp (transform.rotation, lookRotation, Time.deltaTime * 2f);
	}
}
