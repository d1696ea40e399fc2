/*
 * Spawns and manages citizens per zone and hands out mission targets. Awake caches every
 * MissionTarget and hides it. Start begins a loop that tops up every zone every 2 seconds.
 * AssignMissions, called when the chopper changes zone, gives random distant targets to
 * mission-less citizens in the other zones. It leaves only a third of the per-zone count of those
 * citizens without a target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ZoneColorInfo {
    public ZoneManager targetZone;
}
public class CitizenManager : MonoBehaviour {

    public Citizen[] citizenPrefab;
    public ZoneColorInfo[] zoneInfo;
    public Chopper chopper;

    [System.NonSerialized]
    public MissionTarget[] allMissionTargets;

    /// <summary>
    /// Reused scratch list, cleared for each zone.
    /// </summary>
    private List<Citizen> potentialSwaps = new List<Citizen>(50);

    public int citizensPerZone = 30;
    public int minMissionDistance = 50;

    /// <summary>
    /// Static scratch list shared by every manager and cleared on each call.
    /// </summary>
    private static List<MissionTarget> helperList = new List<MissionTarget>(100);
    public List<Citizen> CitizenArray;
    public Transform[] ChaseTargets;
	// Use this for initialization
	void Awake () {
        CitizenArray = new List<Citizen>();
        InitMissionTargets();
	}

    void Start () {
        StartCoroutine(ManageSpawning());
    }

    void Update () {
	}

    IEnumerator ManageSpawning() {
        // Waits one frame before the first spawn pass.
        yield return null;

        while(true) {
            for(int i = 0; i < zoneInfo.Length; i++) {
                ZoneManager zone = zoneInfo[i].targetZone;
                int numFailures = 0;
                int numSpawned = zone.allCitizens.Count;
                // Spawns until the zone reaches citizensPerZone or 50 attempts fail. Having no
                // spawn point ends that zone's pass at once.
                while(numSpawned < citizensPerZone && numFailures < 50) {
                    Transform target = zone.GetRandomSpawnPoint();
                    if(!target) break;

                    if(SpawnCitizen (target, zone)) {
                        numSpawned++;
                    } else {
                        numFailures++;
                    }
                }
            }
            yield return new WaitForSeconds(2f);
        }
        
    }

    public void AssignMissions() {
        // With the default 30 per zone, this is 10.
        int toMissionize = citizensPerZone / 3;


        for(int i = 0; i < zoneInfo.Length; i++) {
            ZoneManager zone = zoneInfo[i].targetZone;
            if(chopper.currentZone != zone) {
                // find all citizens without a mission
                potentialSwaps.Clear();
                for(int j = 0; j < zone.allCitizens.Count; j++) {
                    if(zone.allCitizens[j].currentMission == null) {
                        potentialSwaps.Add(zone.allCitizens[j]);
                    }
                }

                
                
                // Missions go to all but toMissionize of the mission-less citizens. For example,
                // 25 without a mission gives 15 assignments and leaves 10. If there are
                // toMissionize or fewer, none are assigned.
                int swapsRequired = potentialSwaps.Count - toMissionize;
                for(int j = 0; j < swapsRequired; j++) {
                    AssignRandomMission(potentialSwaps[j]);
                }
            }
        }
    }

    public bool SpawnCitizen(Transform point, ZoneManager spawnZone) {
        // Picks a random prefab and adds the new citizen to CitizenArray.
        GameObject go = (GameObject) Instantiate(citizenPrefab[Random.Range(0, citizenPrefab.Length)].gameObject,
            point.position, point.rotation);

        if(go) {
            Citizen c = go.GetComponent<Citizen>();
            CitizenArray.Add(c);
            c.SetCurrentZone(spawnZone);
            return true;
        }
        return false;
    }
    public void RemoveCitizens()
    {
        Citizen[] c;
        c = FindObjectsOfType<Citizen>();
        for(int i = 0; i < c.Length;i++)
        {
            Destroy(c[i].gameObject);
        }
        
    }
    public void ResetTargets()
    {
        for(int i = 0; i < allMissionTargets.Length; i++)
        {
            allMissionTargets[i].gameObject.SetActive(false);
        }
    }
    public void InitMissionTargets()
    {
        // Caches each target's transform before hiding it, so the positions used for distance
        // checks stay available.
        allMissionTargets = FindObjectsOfType<MissionTarget>();
        for(int i = 0; i < allMissionTargets.Length; i++)
        {
            allMissionTargets[i].myT = allMissionTargets[i].gameObject.transform;
            allMissionTargets[i].gameObject.SetActive(false);
        }
    }

    public bool AssignRandomMission(Citizen c) {
        helperList.Clear();

        // if we're going to be doing this a lot, may want to use
        // some sort of data structure that supports spatial searching
        Vector3 position = c.transform.position;
        // Keeps only targets farther than minMissionDistance, compared in squared form (50 gives
        // 2500). If none qualify, nothing is assigned and false is returned.
        for(int i = 0; i < allMissionTargets.Length; i++) {
            if((allMissionTargets[i].myT.position - position).sqrMagnitude
                > minMissionDistance * minMissionDistance) {
                helperList.Add(allMissionTargets[i]);
            }
        }

        if(helperList.Count > 0) {
            MissionTarget t = helperList[Random.Range(0, helperList.Count)];
            c.SetMissionTarget(t);
            return true;
        }

        return false;
    }
    public MissionTarget GetTarget()
    {
        // Unlike AssignRandomMission, this applies no distance filter.
        return allMissionTargets[Random.Range(0, allMissionTargets.Length)];
    }
    public Vector3 GetChaseTarget(int i)
    {
        if (i > -1 && i < ChaseTargets.Length)
        {
            return ChaseTargets[i].position;
        }
        // An index outside the array gives the zero vector.
        return new Vector3(0, 0, 0);
    }
}
