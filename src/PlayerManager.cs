/*
 * Exposes the most recently awakened instance and its player reference globally.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {

    public static PlayerManager instance;
    public GameObject player;

    public void Awake()
    {
        instance = this;
    }
    
}
