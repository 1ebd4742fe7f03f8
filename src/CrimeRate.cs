/*
 * Tracks the player's crime level and keeps a matching number of police cars near them. checkCrime
 * adds to the crime total, turns it into a slot through the crimeRatio thresholds, shows the
 * wanted level and spawns police through LoadPolice. Police objects report back through PoliceDie,
 * ReSpawnCar, DestroyCar, checkRange and CheckPoliceInCar. policeCar, policeAi, gotNear,
 * policeInsideCar and aiDistance are parallel lists where one index describes one car and its
 * officer. About once a second, Update drops police that are too far from the player and tops the
 * force back up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using ZENVOVIK;

public class CrimeRate : MonoBehaviour
{
    [SerializeField, Header("Crime Data")]
    private float currentCrime;
    [SerializeField]
    private int currentCrimeSlot;
    [SerializeField]
    private int minCrime;
    [SerializeField]
    private int maxCrime;
    [SerializeField]
    private int[] crimeRatio;

    private float currentCrimePer;
    [SerializeField]
    private float arresetTarget;

    [SerializeField]
    private float minDistToSpawn = 100f;
    [SerializeField]
    private List<GameObject> policeCar = new List<GameObject>();
    [SerializeField]
    private List<GameObject> policeAi = new List<GameObject>();

    [SerializeField, Header("Police")]
    private GameObject policeCarPrefab;
    [SerializeField]
    private int currentPoliceNum;
    [SerializeField]
    private float playerLostDistance;
    [SerializeField]
    private int diedPolice;

    /// <summary>
    /// Police wanted per crime slot; crimeRatio must not yield a slot above 4.
    /// </summary>
    private int[] PoliceNeeded = new int[5] { 1, 1, 2, 3, 4 };
    private bool policeIn;

    public List<bool> gotNear = new List<bool>();
    public List<bool> policeInsideCar = new List<bool>();
    public List<bool> policedied = new List<bool>();
    public List<float> aiDistance = new List<float>();

    private Transform mainPlayer;
    private Transform spawnPoint;
    private float checkDelay = 0f;



    /// <summary>
    /// Caches the player's transform after a 2 second wait; the distance checks and spawn-point
    /// choice measure from it.
    /// </summary>
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(2f);
        mainPlayer = Pedestrian.MAIN_PEDESTRIAN.transform;
        checkDelay = Time.time + 1f;
     }

    // Update is called once per frame
    void Update()
    {
        // checkDelay holds the next time the check may run, so it runs about once a second and
        // only while the pedestrian is alive.
        if (checkDelay < Time.time)
        {
            checkDelay = Time.time + 1f;
            if (Pedestrian.MAIN_PEDESTRIAN.alive)
            {
                CheckPlayerAIDistance();
            }
        }
    }

    public void CheckPlayerAIDistance()
    {
        if (policeCar.Count > 0)
        {
            for (int i = 0; i < policeCar.Count; i++)
            {
                aiDistance[i] = GetDistance(mainPlayer, policeAi[i].transform);
                float distance;

                // An officer sitting in the car is dropped at a third of playerLostDistance: with
                // 300 that is 100 units, while on foot it is 300.
                if (policeInsideCar[i])
                {
                    distance = playerLostDistance / 3;
                }
                else
                {
                    distance = playerLostDistance;
                }

                if (aiDistance[i] > distance)
                {
                    GameObject tempPolice = policeAi[i];
                    GameObject tempCar = policeCar[i];
                    policeCar.RemoveAt(i);
                    policeAi.RemoveAt(i);
                    gotNear.RemoveAt(i);
                    policeInsideCar.RemoveAt(i);
                    aiDistance.RemoveAt(i);
                    Destroy(tempPolice);
                    Destroy(tempCar);
                    currentPoliceNum--;
                    i--;
                }
            }
            // After removals, LoadPolice spawns replacements up to the number the current slot
            // needs.
            LoadPolice();
        }
    }

    public void checkCrime(float crimeMeter = 0)
    {
        currentCrime += crimeMeter;
        // Crime is scaled to parts per thousand of maxCrime: 30 of 100 gives 300. With thresholds
        // 100, 250, 500, 750 and 1000, the first one not below 300 is 500 at index 2, so slot 2
        // asks for 2 police and the UI shows level 3. Above every threshold, the slot keeps its
        // previous value.
        currentCrimePer = (currentCrime / maxCrime) * 1000;

        for (int i = 0; i < crimeRatio.Length; i++)
        {
            if (currentCrimePer <= crimeRatio[i])
            {
                currentCrimeSlot = i;
                break;
            }
        }

        // The wanted level is shown only once crime reaches minCrime and the slot reaches
        // arresetTarget; LoadPolice applies the same gates.
        if (minCrime <= currentCrimePer)
        {
            if (currentCrimeSlot >= arresetTarget)
            {
                UIManager.Instance.ShowCrime((currentCrimeSlot + 1));
            }
        }

        if (currentPoliceNum < PoliceNeeded[currentCrimeSlot])
        {
            LoadPolice();
        }
    }

    private void LoadPolice()
    {
        if (minCrime <= currentCrimePer)
        {
            if (currentCrimeSlot >= arresetTarget)
            {
                if (Pedestrian.MAIN_PEDESTRIAN.alive)
                {
                    if (currentPoliceNum < PoliceNeeded[currentCrimeSlot])
                    {
                        // Starting at the existing police count spawns only the missing ones, and
                        // each new car is offset i units along the spawn point's right axis so
                        // cars do not share a position.
                        for (int i = policeAi.Count; i < PoliceNeeded[currentCrimeSlot]; i++)
                        {
                            // Spawn points are the children of this object's first child.
                            Transform closestSpawnPoint = GetClosestSpawnPoint(transform.GetChild(0));
                            if (closestSpawnPoint == null)
                            {
                                break;
                            }
                            currentPoliceNum++;
                            GameObject tempPoliceCar = Instantiate(policeCarPrefab, closestSpawnPoint.position + (closestSpawnPoint.right * i), Quaternion.identity);
                            policeCar.Add(tempPoliceCar);
                            // The officer is the car prefab's third child; both the car and the
                            // officer get this CrimeRate to report back to.
                            policeAi.Add(tempPoliceCar.transform.GetChild(2).gameObject);
                            gotNear.Add(false);
                            tempPoliceCar.GetComponent<CarMotor>().crimeRate = this;
                            tempPoliceCar.transform.GetChild(2).GetComponent<EnemyController>().crimeRate = this;
                            policeInsideCar.Add(false);
                            aiDistance.Add(0);
                        }
                        policeIn = true;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Returns the child of the given transform nearest to the player but farther than
    /// minDistToSpawn; comparisons use plain distances, and the result is null when no child is far
    /// enough.
    /// </summary>
    private Transform GetClosestSpawnPoint(Transform spawnPoints)
    {
        Transform bestTarget = null;
        float closestDistance = Mathf.Infinity;
        
        foreach (Transform potentialTarget in spawnPoints)
        {
            float distance = GetDistance(mainPlayer, potentialTarget);
            if (distance < closestDistance)
            {
                if (minDistToSpawn < distance)
                {
                    closestDistance = distance;
                    bestTarget = potentialTarget;
                }
            }
        }
        return bestTarget;
    }

    private float GetDistance(Transform a, Transform b)
    {
        return Vector3.Distance(a.position, b.position);
    }

    /// <summary>
    /// Matches by officer object. diedPolice counts kills against currentPoliceNum, which is not
    /// lowered here, so once every spawned officer is dead the crime level and the wanted display
    /// return to zero: with 2 spawned and 2 killed, 2 equals 2 and the reset runs.
    /// </summary>
    public void PoliceDie(GameObject police)
    {
        for (int i = 0; i < policeAi.Count; i++)
        {
            if (policeAi[i] == police)
            {
                GameObject tempPolice = policeAi[i];
                GameObject tempCar = policeCar[i];
                policeAi.RemoveAt(i);
                policeCar.RemoveAt(i);
                gotNear.RemoveAt(i);
                policeInsideCar.RemoveAt(i);
                aiDistance.RemoveAt(i);
                Destroy(tempPolice);
                Destroy(tempCar);
                diedPolice++;
            }
        }
        if (diedPolice == currentPoliceNum)
        {
            currentCrime = 0;
            currentPoliceNum = 0;
            diedPolice = 0;
            policeIn = false;
            UIManager.Instance.ShowCrime(0);
        }
    }

    public void ResetCrime()
    {
        // The count is taken first and index 0 is removed each pass because the lists shrink as
        // they go; with no police, nothing is reset.
        int tempPoliceNum = policeAi.Count;
        if (policeAi.Count > 0)
        {
            for (int i = 0; i < tempPoliceNum; i++)
            {
                GameObject tempPolice = policeAi[0];
                GameObject tempCar = policeCar[0];
                policeCar.RemoveAt(0);
                policeAi.RemoveAt(0);
                gotNear.RemoveAt(0);
                policeInsideCar.RemoveAt(0);
                aiDistance.RemoveAt(0);
                Destroy(tempPolice);
                Destroy(tempCar);
                currentPoliceNum--;
            }
            currentPoliceNum = 0;
            currentCrime = 0;
            diedPolice = 0;
            policeIn = false;
            UIManager.Instance.ShowCrime(0);
        }
    }

    /// <summary>
    /// Removes the car and officer matched by car object and calls LoadPolice straight away, so a
    /// replacement spawns if the gates in LoadPolice still pass.
    /// </summary>
    public void ReSpawnCar(GameObject police)
    {
        for (int i = 0; i < policeCar.Count; i++)
        {
            if (policeCar[i] == police)
            {
                GameObject tempPolice = policeAi[i];
                GameObject tempCar = policeCar[i];
                policeCar.RemoveAt(i);
                policeAi.RemoveAt(i);
                gotNear.RemoveAt(i);
                policeInsideCar.RemoveAt(i);
                Destroy(tempPolice);
                Destroy(tempCar);
                aiDistance.RemoveAt(i);
                currentPoliceNum--;
                LoadPolice();
            }
        }

        if (currentPoliceNum < policeAi.Count)
        {
            policeIn = false;
        }
    }

    public void DestroyCar(GameObject police)
    {
        for (int i = 0; i < policeCar.Count; i++)
        {
            if (policeCar[i] == police)
            {
                GameObject tempPolice = policeAi[i];
                GameObject tempCar = policeCar[i];
                policeCar.RemoveAt(i);
                policeAi.RemoveAt(i);
                gotNear.RemoveAt(i);
                policeInsideCar.RemoveAt(i);
                aiDistance.RemoveAt(i);
                Destroy(tempPolice);
                Destroy(tempCar);
                currentPoliceNum--;
            }
        }
    }

    /// <summary>
    /// checkRange and CheckPoliceInCar set a car's flag by matching the car object; policeInsideCar
    /// shortens the lost distance in CheckPlayerAIDistance.
    /// </summary>
    public void checkRange(GameObject police)
    {
        for (int i = 0; i < policeCar.Count; i++)
        {
            if (policeCar[i] == police)
            {
                gotNear[i] = true;
            }
        }
    }

    public void CheckPoliceInCar(GameObject police)
    {
        for (int i = 0; i < policeCar.Count; i++)
        {
            if (policeCar[i] == police)
            {
                policeInsideCar[i] = true;
            }
        }
    }

    /// <summary>
    /// false freezes every car and officer and true releases them; a car's canMove is changed only
    /// while its navigation agent is active and enabled.
    /// </summary>
    public void PauseAi(bool currentStat)
    {
        for (int i = 0; i < policeCar.Count; i++)
        {
            GameObject tempPolice = policeAi[i];
            GameObject tempCar = policeCar[i];

            if (tempCar.GetComponent<CarMotor>().agent.isActiveAndEnabled)
            {
                tempCar.GetComponent<CarMotor>().policeCarData.canMove = currentStat;
            }

            tempPolice.GetComponent<EnemyController>().alive = currentStat;
        }
    }

    public void DelayShoot()
    {
        for (int i = 0; i < policeAi.Count; i++)
        {
            GameObject tempPolice = policeAi[i];
            GameObject tempCar = policeCar[i];
            tempPolice.GetComponent<EnemyController>().DelayShoot();
            tempCar.GetComponent<CarMotor>().DelayShoot();
        }
    }
}
