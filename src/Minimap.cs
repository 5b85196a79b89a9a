/*
 * Tracks the player's X and Z each frame while keeping its own height.
 */
using UnityEngine;

public class Minimap : MonoBehaviour
{
    public Transform player;


    public void LateUpdate()
    {
        Vector3 newpos = player.position;
        newpos.y = transform.position.y;
        transform.position = newpos;
    }
}
