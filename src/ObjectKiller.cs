/*
 * Makes a moving body wreck what it hits: police, destructible buildings and road props. It needs
 * a Rigidbody on the same object, reads the hit collider's tag, and looks for the handling
 * component on the collider or else on its parent.
 */
using UnityEngine;
using System.Collections;
using ZENVOVIK;

public class ObjectKiller : MonoBehaviour
{
    public bool giveForce;
    private bool takeCollision;
    public float speed = 1f;
    public float damage = 25f;
    public float damageRandomSplitter = 1f;

    private void OnCollisionEnter(Collision col)
    {
        // The hit sound plays on every collision, before any tag or speed test.
        MainManager.MAIN_MANAGER.soundManager.CarHit();

        // Police are hit only above 2 units per second: either police tag pays 500, and an officer
        // also has Die called with this transform.
        if (transform.GetComponent<Rigidbody>().velocity.magnitude > 2f)
        {
            if (col.collider.tag == Tag.POLICE_AI || col.collider.tag == Tag.POLICE_AI_CAR)
            {
                UIManager.Instance.RecieveCash(500);
                if (col.collider.tag == Tag.POLICE_AI)
                {
                    col.collider.GetComponent<EnemyController>().Die(transform);
                }
            }
        }

        if (col.collider.tag == Tag.BUILDING_DESTROY)
        {
            Shake tempshake = null;
            if (col.collider.GetComponent<Shake>() == null)
            {
                tempshake = col.collider.transform.parent.GetComponent<Shake>();
            }
            else
            {
                tempshake = col.collider.GetComponent<Shake>();
            }

            if (col.collider.tag == Tag.BUILDING_DESTROY)
            {
                takeCollision = false;
                StartCoroutine(waitForNextCollison(2f));
                // Only a building whose Shake is still alive gets Fall and triggerShake called,
                // with 1 and 120 as given.
                if (tempshake != null && tempshake.alive)
                {
                    tempshake.Fall(1f);
                    tempshake.triggerShake(true, 120);
                }
            }
        }

        if (col.collider.tag == Tag.ROAD_PROPS)
        {
            DestroyRoadProps tempRoad = null;

            if (col.collider.GetComponent<DestroyRoadProps>() == null)
            {
                tempRoad = col.collider.transform.parent.GetComponent<DestroyRoadProps>();
            }
            else
            {
                tempRoad = col.collider.GetComponent<DestroyRoadProps>();
            }
            if (tempRoad != null)
            {
                // The HitByCar label makes the prop take 100 damage regardless of the 1 passed
                // here.
                tempRoad.triggerRoadProps(1, true, "HitByCar");
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
    }


    private IEnumerator waitForNextCollison(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        takeCollision = true;
    }
}
