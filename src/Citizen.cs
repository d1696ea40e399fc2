/*
 * Drives a pedestrian on the NavMesh. It wanders randomly, walks to the chopper when notified
 * while carrying a mission, and on reaching it hides itself as a passenger. Mission citizens with
 * no target get a random one from CitizenManager every frame. When let off, a non-tourist reports
 * its payout to the chopper, and a tourist advances or clears its zone's checkpoints. The unloaded
 * flag it sets lets its spawn point tell when every one of its citizens has been delivered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Citizen : MonoBehaviour {

    private NavMeshAgent navAgent;
    private Transform myT;
    public MeshRenderer mesh;

    [System.NonSerialized]
    public ZoneManager currentZone;
    public Chopper targetChopper;

    public GameObject exclamationPoint;
    private int scorePotential;
    [System.NonSerialized]
    public MissionTarget currentMission;
    public bool Tourist;
    CitizenManager cm;
    public bool unloaded;
    /// <summary>
    /// MissionTimer and CheckPointCount default to 50 and 3.
    /// </summary>
    public float MissionTimer = 50;
    public int CheckPointCount = 3;
    [UnityEngine.HideInInspector]
    public bool missionCit;
	[UnityEngine.HideInInspector]
	public CitizenSpawnPoint csp;
    void Start () {
        cm = FindObjectOfType<CitizenManager>();
        navAgent = GetComponent<NavMeshAgent>();
        myT = transform;
        Wander();
	}
	
    void Update() {
        // Mission citizens with no target get a random one each frame. All other citizens have
        // their target cleared.
        if (missionCit)
        {
            if (currentMission == null)
            {
                SetMissionTarget(cm.GetTarget());
            }
        }
        else
        {
            currentMission = null;
        }
    }

    public void Wander()
    {
        if (navAgent.isOnNavMesh)
        {
            navAgent.Stop();
        }
        else
        {
            // A citizen spawned off the NavMesh is destroyed.
            Destroy(gameObject); // nothing we can do
        }
        
        StopCoroutine("WanderAround");
        StartCoroutine("WanderAround");
    }

    IEnumerator WanderAround()
    {
        while (true)
        {
            // Picks a point 2 units away in a random horizontal direction and walks there, then
            // waits 1 to 4 seconds before picking again.
            Vector3 target = myT.position + 2 * RandomDirectionOnGround();

            if (navAgent.isOnNavMesh)
            {
                navAgent.SetDestination(target);
                navAgent.Resume();
            }

            float t = Random.Range(1f, 4f);
            yield return new WaitForSeconds(t);
        }
    }

    Vector3 RandomDirectionOnGround()
    {
        // The integer Random.Range overload excludes its maximum, so headings are whole degrees
        // from 0 to 359.
        return Quaternion.AngleAxis(Random.Range(0, 360), Vector3.up) * Vector3.forward;
    }

    public void NotifyChopperNear(Chopper c) {
        if(currentMission != null ) {
            if(!c.AtPassengerCapacity()) {
				if(missionCit)
				{
					StartCoroutine(TryToBoardChopper(c));
				}
            }
		} else if (missionCit) {
            SetMissionTarget(cm.GetTarget());
            NotifyChopperNear(c);
        }
    }

    /// <summary>
    /// Waits one frame, then each frame heads for the chopper's current position. It boards within
    /// 1 unit (squared distance below 1, e.g. 0.9 units gives 0.81) and gives up beyond 15 units or
    /// when the chopper is full.
    /// </summary>
    IEnumerator TryToBoardChopper (Chopper c) {
		StopCoroutine("WanderAround");
        Transform chopperT = c.transform;
		float boardDistance = 1.0f;
		float cancelDistance = 15f;

		yield return null;
        while(true) { // will be shut off externally
			// While the chopper is unloading the agent stands still.
			while(c.Unloading()) { // wait to board until chopper is unloaded
				navAgent.Stop();
				yield return null;
			}
            if (navAgent.isOnNavMesh)
            {
                navAgent.SetDestination(chopperT.position);
                navAgent.Resume();
            }
			
			float distSqr = (chopperT.position - myT.position).sqrMagnitude;
			bool atCapacity = c.AtPassengerCapacity();
			
			if(atCapacity) {
				CancelBoarding();
				break;
			} else if(distSqr < boardDistance * boardDistance) {
				c.BoardCitizen(this);
				Board(c);
				break;
			} else if ( distSqr > cancelDistance * cancelDistance)	{
				CancelBoarding();
                break;
			} else {
				yield return null;
			}
        }
    }

	void CancelBoarding() {
		Wander();
    }

    public void SetCurrentZone (ZoneManager z) {
        currentZone = z;
    }

    /// <summary>
    /// Hides the citizen, parents it to the chopper and removes it from its zone. A non-tourist
    /// activates its mission with the amount from its spawn point's zone. A tourist moves its zone
    /// to the next checkpoint.
    /// </summary>
    public void Board (Chopper c) {
        navAgent.Stop();
        navAgent.enabled = false;
        myT.parent = c.myT;
        gameObject.SetActive(false);

        if(currentZone != null) {
            currentZone.RemoveCitizen(this);
        }

        scorePotential = 10;


        if (currentMission && !Tourist)
        {
            currentMission.Activate(this);
			currentMission.baseValue = csp.mz.MissionAmount;
           
        }
        if (Tourist)
        {
            SelectCheckPoints(c);
        }
    }

    /// <summary>
    /// Brings the citizen back and starts it wandering. A citizen with a mission pays out unless it
    /// is a tourist, then drops both target and mission status so Update does not give it a new
    /// one.
    /// </summary>
    public void Unloaded(Chopper c) {
        navAgent.enabled = true;
        gameObject.SetActive(true);
        myT.parent = null;
        unloaded = true;
        Wander();
		
        if(currentMission) {
            if(!Tourist)
            {
            c.AwardScore(currentMission.baseValue, csp.mz.missionType, this.gameObject);
            }
            SetMissionTarget(null);
			missionCit = false;

        }
        DisableCheckPoints(c);

    }

    /// <summary>
    /// Deactivates the previous target before switching. The exclamation mark shows only while a
    /// target is set.
    /// </summary>
    public void SetMissionTarget (MissionTarget m) {
        if(currentMission ) {
            currentMission.Deactivate(this);
        }

        currentMission = m;
        exclamationPoint.SetActive(m != null);
    }


    void SelectCheckPoints(Chopper c)
    {
        if (Tourist && csp != null && csp.mz != null)
        {
            csp.mz.NextCheckPoint();
        }
    }

    void DisableCheckPoints(Chopper c)
    {
        if (Tourist && csp != null && csp.mz != null)
        {
            csp.mz.ClearCheckPoints();
        }
    }
}
