/*
 * Walks a chase target through destinations supplied by the citizen manager while judging how far
 * away the player's chopper is. The mission ends in success once enough destinations are reached,
 * or in failure when the chopper stays out of range too long. Start must find the manager and UI
 * before GetTarget runs. Until SetChopper supplies a chopper, CheckChopperDistance returns false,
 * so the fail timer runs. Once locked, Update does nothing until SetLocked(false).
 */
using UnityEngine;

public class ChaseCharacter : MonoBehaviour {

	private NavMeshAgent navAgent;
	private Chopper targetChopper;
	private CitizenManager cm;
	private bool scared;

    private UIManager ui;

	private float scareDistance = 20f;
    private float crouchDistance = 5f;

    public int TotalTargets = 2;
    private int targetsMet = 0;

	private Vector3 Dest;
    public MissionZone mz;

    private bool locked;
    private bool crouch;

    private float timer = 0;
    private float failTimer = 5;
	
        public Transform[] targets;
	
        void Start () {
		cm = FindObjectOfType<CitizenManager> ();
        ui = FindObjectOfType<UIManager>();
		navAgent = GetComponent<NavMeshAgent> ();
		GetTarget ();
	}
	
	
	void Update () {
       if (!locked)
        {
            if (Dest != Vector3.zero)
            {
                // Squared distance under 2 means within about 1.41 units; that counts as arrival,
                // so targetsMet rises and the next destination is requested by that count.
                if (!V3E(transform.position, Dest, 2f))
                {
                    navAgent.SetDestination(Dest);
                }
                else
                {
                    targetsMet++;
                    GetTarget();
                }
            }

            // Outside 20 units the timer accumulates and a countdown is shown; at 3.2 s it reads
            // RoundToInt(1.8) = 2.
            scared = CheckChopperDistance(scareDistance);
            if (scared == false)
            {
                timer += Time.deltaTime;              
                ui.SetMissionFeedback("Too far, Get Closer - Fail mission in: [FF0000]" + Mathf.RoundToInt(failTimer - timer) + "[-]");
            }
            else
            {
                // Being back in range resets the countdown; within 5 units the agent halts,
                // otherwise it resumes.
                timer = 0;
                if (CheckChopperDistance(crouchDistance))
                {
                    navAgent.Stop();
                    ui.SetMissionFeedback("TOO CLOSE, back off a bit.");
                }
                else
                {
                    navAgent.Resume();
                    ui.SetMissionFeedback("Chase - Tracking target...");
                }
            }
            // Success is tested before failure, so reaching the last destination on the frame the
            // timer expires still completes the mission.
            if (targetsMet >= TotalTargets)
            {
                ui.SetMissionFeedback(string.Empty);
                Debug.Log("NERP?");
                mz.MissionComplete();
                locked = true;
            }
            else if (timer > failTimer)
            {
                ui.SetMissionFeedback(string.Empty);
                ui.SetMessage("MISSION FAILED", "Your target got away!", 2f);
                mz.ResetMission();
                locked = true;
            }
		}
	}





	/// <summary>
	/// A zero vector from the manager means no destination remains; it locks the character and
	/// leaves Dest unchanged.
	/// </summary>
	public void GetTarget () {

        Vector3 newTarget = cm.GetChaseTarget(targetsMet);

        if (newTarget != Vector3.zero)
        {
            Dest = newTarget;
        }
        else
        {
            locked = true;
        }

	}
	
	private bool V3E (Vector3 a, Vector3 b, float p) 
	{ return (Vector3.SqrMagnitude (a-b) < p);}

	public void SetChopper(Chopper tc){
		 targetChopper = tc;
	}
	/// <summary>
	/// Only horizontal distance counts, because the chopper's height is replaced by this
	/// character's; with no chopper the result is false.
	/// </summary>
	private bool CheckChopperDistance(float d){
		if (targetChopper != null) {
			Vector3 pos = targetChopper.transform.position;
			pos.y = transform.position.y;
			float dist = Vector3.Distance (pos, transform.position);
			if (dist < d)
				return true;
			else
				return false;
		} else
			return false;
	}
    public void SetLocked(bool l)
    {
        locked = l;
    }
    public bool GetLocked()
    {
        return locked;
    }
		
}
