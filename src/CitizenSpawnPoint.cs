/*
 * Spawns a group of citizens once it is active and watches until all of them have been let off. A
 * spawn point with no MissionZone parent turns itself on every frame. One under a MissionZone
 * waits for ActivateSpawner and marks its citizens as mission citizens. Once every citizen is
 * unloaded, it resets the parent zone's mission every frame. If deactivated after spawning, it
 * destroys its citizens and clears its flags so it can spawn again.
 */
using UnityEngine;

public class CitizenSpawnPoint : MonoBehaviour {

    public GameObject CitizenPFB;
    public int citizenCount = 5;
    Citizen[] c;
    bool activate;
    bool spawned;
    bool complete;
    public MissionZone mz;
    
	void Start () {
        // Sized once from citizenCount, which the loops below also use.
        c = new Citizen[citizenCount];
	}

    // Update is called once per frame
    void Update() {
       
        if(transform.parent == null || transform.parent.gameObject.GetComponent<MissionZone>() == null)
        {
            activate = true;    
        }
        if (activate)
        {
            if(!spawned)
            {
                for(int i = 0; i < citizenCount; i++)
                {
                    GameObject g = (GameObject)Instantiate(CitizenPFB, transform.position, Quaternion.identity);
                    c[i] = g.GetComponent<Citizen>();
					c[i].csp = this;
					if(transform.parent != null && transform.parent.gameObject.GetComponent<MissionZone>() != null)
					{
						c[i].missionCit = true;
					}
                }
                spawned = true;
            }
            else if(!complete)
            {
                // Polled each frame after spawning until every citizen reports unloaded.
                complete = CheckUnloaded();
            }
            else if(transform.parent != null && transform.parent.gameObject.GetComponent<MissionZone>() != null)
            {
                transform.parent.gameObject.GetComponent<MissionZone>().ResetMission();
            }
        }
        else if(spawned)
        {
            for (int i = 0; i < citizenCount; i++)
            {
                if (c[i]!= null)
                {
                    Destroy(c[i].gameObject);
                }
            }
            complete = false;
            spawned = false;
        }
	}

    public void ActivateSpawner()
    {
        activate = true;
    }

    public void DeactivateSpawner()
    {
        activate = false;
    }

    bool CheckUnloaded()
    {
        // A destroyed citizen compares equal to null under Unity's object equality, so it counts
        // as done.
        bool compl = true;
        for(int i = 0; i < citizenCount; i++)
        {
            if(c[i] !=null && c[i].unloaded == false)
            {
                compl = false;
            }
        }
        return compl;
    }

}
