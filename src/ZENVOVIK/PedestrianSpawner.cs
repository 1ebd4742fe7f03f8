/*
 * Holds one Inspector-assigned Pedestrian reference; Start runs no logic.
 */
using UnityEngine;

namespace ZENVOVIK
{
public class PedestrianSpawner : MonoBehaviour
{
	//VARIABLES
	
	public Pedestrian linkedPedestrian;
	
	void Start ()
	{	
	}
}
}
