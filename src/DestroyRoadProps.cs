/*
 * Gives a road prop 100 health that hits wear down, awarding cash through UIManager.RecieveCash on
 * hits and on destruction.
 */
using UnityEngine;
using System.Collections;
using ZENVOVIK;

public class DestroyRoadProps : MonoBehaviour
{
    [SerializeField]
    private bool alive;
    private int currentHealth = 100;
    private bool takeCollision = true;

    void Start()
    {
        alive = true;
    }

    public void triggerRoadProps(float damage, bool freeCashGivers, string hitBy)
    {
        // Dead props are ignored, and so are hits within a second of the last accepted one.
        if (!alive || !takeCollision)
        {
            return;
        }

        MainManager.MAIN_MANAGER.soundManager.CarHit();

        takeCollision = false;
        StartCoroutine(waitForNextCollison(1f));
        // A car hit always deals 100, enough to destroy a prop at full health in one hit.
        if (hitBy == "HitByCar")
        {
            damage = 100;
        }
        foreach (Collider col in GetComponents<Collider>())
        {
            col.enabled = true;
        }
        // Damage 30 leaves 70 and pays 20 when freeCashGivers is set; reaching 0 pays 200, removes
        // the rigidbody and collider after 3 seconds and destroys the object 3 seconds later.
        currentHealth -= (int)damage;
        if (currentHealth <= 0)
        {
            alive = false;
            StartCoroutine(destroyObject(3f));
            UIManager.Instance.RecieveCash(200);
        }
        else if (freeCashGivers)
        {
            UIManager.Instance.RecieveCash(20);
        }

        // Any accepted hit clears the tag, so ObjectKiller's RoadProps check no longer matches
        // this prop.
        gameObject.tag = Tag.UNTAGGED;
    }

    #region Coroutine

    IEnumerator WaitAndDeactiveGameObject(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        transform.gameObject.SetActive(false);
    }

    private IEnumerator waitForNextCollison(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        takeCollision = true;
    }

    private IEnumerator destroyObject(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(transform.GetComponent<Rigidbody>());
        Destroy(transform.GetComponent<Collider>());
        yield return new WaitForSeconds(waitTime);
        Destroy(transform.gameObject);
    }

    #endregion
}
