/*
 * Runs one herding mission. Once activated, it turns on the herd zone and spawns SpawnCount
 * critters in a square around itself. It then waits until every spawned critter has been locked by
 * trigger events reaching this object, pays out, and resets the parent MissionZone. While
 * inactive, it hides the herd zone, destroys its critters and clears its state, so the next
 * activation spawns a fresh set. The chopper is read from the parent MissionZone every frame and
 * handed to each critter when it spawns.
 */
using UnityEngine;

public class CritterSpawner : MonoBehaviour 
{
    public GameObject CritterPFB;
    public GameObject HerdZone;
    public int SpawnCount = 6;

    public int Score = 100;

    public Critter[] critters;
    Chopper chop;

    bool activate;
    public float spawnDistance = 15;
    bool oneShot;
	
    // Use this for initialization
	void Start() 
    {
        
	}
	
	// Update is called once per frame
	void Update() 
    {
        // This needs a parent with a MissionZone; because the chopper is read here every frame,
        // any value from SetChopper is overwritten on the next Update.
        chop = transform.parent.gameObject.GetComponent<MissionZone>().GetChopper();
        if (activate)
        {
            HerdZone.SetActive(true);
            if (!oneShot)
            {
                critters = new Critter[SpawnCount];
                for (int x = 0; x < SpawnCount; x++)
                {
                    Vector3 pos = transform.position;
                    // The offsets are uniform in [-spawnDistance, spawnDistance] on x and z; with
                    // 15, critters land in a 30 by 30 square, and y is left unchanged.
                    pos.x += Random.Range(-spawnDistance, spawnDistance);
                    pos.z += Random.Range(-spawnDistance, spawnDistance);

                    GameObject sheep = (GameObject)Instantiate(CritterPFB, pos, Quaternion.identity);

                    critters[x] = sheep.GetComponent<Critter>();
                    critters[x].SetChopper(chop);
                }

                // oneShot limits spawning to once per activation; only Reset clears it.
                oneShot = true;
            }
            else if (CheckCritters())
            {
                // Awards Score; the mission is then reset, which deactivates this spawner.
                if (chop != null) { chop.AwardScore(Score, MissionZone.MissionType.Herding, this.gameObject); }
                transform.parent.gameObject.GetComponent<MissionZone>().ResetMission();
            }
        }
        else
        {
            HerdZone.SetActive(false);
            Reset();
        }

        

	}

    /// <summary>
    /// Returns true when every non-null entry is locked. Destroyed critters compare equal to null
    /// and count as done, and a null array also returns true.
    /// </summary>
    public bool CheckCritters()
    {
        bool result = true;
        if (critters != null)
        {
            for (int x = 0; x < critters.Length; x++)
            {
                if (critters[x] != null && !critters[x].GetLocked())
                {
                    result = false;
                }
                   
            }
        }
        return result;
    }

    public void ActivateSpawner() { activate = true; }
    public void DeactivateSpawner() { activate = false; }

    void ClearCritters()
    {
        if (critters != null)
        {
            for (int x = 0; x < critters.Length; x++)
            {
                if (critters[x] != null)
                {
                    Destroy(critters[x].gameObject);
                }
            }
        }
        else { Debug.Log("WHAT"); }
    }
    void OnTriggerEnter(Collider c)
    {
        // Any Critter is locked here, not only the ones this spawner created. Stay repeats the
        // lock each frame for a critter that is already inside.
        if (c.gameObject.GetComponent<Critter>())
            c.gameObject.GetComponent<Critter>().SetLocked(true);
    }

    void OnTriggerStay(Collider c)
    {
        if (c.gameObject.GetComponent<Critter>())
            c.gameObject.GetComponent<Critter>().SetLocked(true);
    }
    public void SetChopper(Chopper c) { chop = c; }

    /// <summary>
    /// This runs every frame while the spawner is inactive. The critter array keeps its references
    /// afterwards, and ClearCritters skips entries that are already destroyed.
    /// </summary>
    void Reset()
    {
        oneShot = false;
        ClearCritters();
        chop = null;
    }
}
