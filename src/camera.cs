using UnityEngine;

public class camera : MonoBehaviour
{
	//make the camera follow the player using the vector3 position + unity componets
	public Transform player;
	public float height;
	Vector3 velocity = Vector3.zero;
	public float smooth = 0.3f;

	void Update ()
	{
		Vector3 Position;
		Position = new Vector3 ();

		Position.x = player.position.x;
		Position.z = player.position.z - 1;
		Position.y = player.position.y + height;
		// SmoothDamp needs velocity kept between frames. smooth is roughly the time to catch up.
		transform.position = Vector3.SmoothDamp (transform.position, Position, ref velocity, smooth);
	}
}
