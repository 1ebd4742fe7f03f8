/*
 * Gives other scripts a static handle to the last instance that woke, along with its player
 * object.
 */
using UnityEngine;



public class PlayerMnager : MonoBehaviour {

	public static PlayerMnager instance;
	public GameObject Player;
	void Awake () {
		instance = this;
	}

} 
