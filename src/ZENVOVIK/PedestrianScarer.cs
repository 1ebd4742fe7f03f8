/*
 * Calls Scare on any Pedestrian whose collider enters this trigger; others are ignored.
 */
using UnityEngine;

namespace ZENVOVIK
{
public class PedestrianScarer : MonoBehaviour
{
        void OnTriggerEnter (Collider col) 
        {
        	Pedestrian pedestrian   = col.GetComponent<Pedestrian>();
        	
        	if (pedestrian)
        	{
        		pedestrian.Scare();
        	}
        }
}
}
