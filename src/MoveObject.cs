/*
 * Moves a car along the base tracker's waypoint circuit until it reaches the circuit waypoint
 * nearest the player, then stops and spawns a police officer beside it. Start runs the base setup,
 * waits two seconds, finds the player and stores the nearest waypoint's sibling index. Update
 * returns early until canMove is set and the player is known. It then advances along
 * transform.forward and eases its rotation toward the tracker's target.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Utility;
using ZENVOVIK;

public class MoveObject : WaypointProgressTracker
{
    int targetWaypoint;
    public bool canMove;
    public Transform mainPlayer;
    [SerializeField]
    GameObject policePrefab;
    [SerializeField]
    GameObject police;
    [SerializeField]
    int carSpeed = 4;


    // Use this for initialization
    IEnumerator Start()
    {
        base.Start();
        yield return new WaitForSeconds(2);
        mainPlayer = Pedestrian.MAIN_PEDESTRIAN.transform;
        GetNearestWayPoint();
    }
    //Update is Called once per frame
    protected override void Update()
    {
        if (canMove == false)
        {
            return;
        }

        if (mainPlayer == null)
        {
            return;
        }
        base.Update();
        transform.Translate(transform.forward * Time.deltaTime * carSpeed, Space.World);
        Vector3 pos = target.position - transform.position;
        Quaternion lookRotation = Quaternion.LookRotation(pos);
        // Lerping by deltaTime turns a fraction of the remaining angle each frame, so the car
        // curves gradually toward the target.
        transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, Time.deltaTime);

        Debug.Log(progressNum + " " + targetWaypoint);
        // Arrival check: the tracker's progress number, clamped to the circuit length, is compared
        // with the waypoint's sibling index, so the waypoints must be children of one parent in
        // circuit order.
        if (Mathf.Clamp(progressNum, 0, circuit.Length) == targetWaypoint)
        {
            canMove = false;
            // The officer appears two units to the car's right; with canMove cleared, this happens
            // once per run.
            police = Instantiate(policePrefab, transform.position + transform.right * 2, Quaternion.identity);
            Debug.Log("Shooting Mode Is Ready");
        }
    }

    public void GetNearestWayPoint()
    {
        GetClosestWaypoint(circuit.Waypoints);
    }

    /// <summary>
    /// Compares squared distances to skip square roots; on a tie the earlier waypoint wins. An
    /// empty array leaves closestWaypoint null, and GetSiblingIndex then throws.
    /// </summary>
    Transform GetClosestWaypoint(Transform[] waypoints)
    {
        Transform closestWaypoint = null;
        float minDist = Mathf.Infinity;
        Vector3 currentPos = mainPlayer.position;
        foreach (Transform waypoint in waypoints)
        {
            float dist = Vector3.SqrMagnitude(waypoint.position - currentPos);
            if (dist < minDist)
            {
                minDist = dist;
                closestWaypoint = waypoint;
            }
        }
        targetWaypoint = closestWaypoint.GetSiblingIndex();
        Debug.Log(targetWaypoint);
        return closestWaypoint;
    }

}
