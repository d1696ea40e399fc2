/*
 * Simulates the player helicopter and tracks game progress: movement, rotor effects, landing
 * detection, passengers, score, mission tiers and the countdown timer. Each physics step runs in a
 * fixed order: a downward raycast measures altitude and finds what lies below, rotor thrust and
 * stabilising torque are applied, effects and sound follow rotor speed, landing state is checked,
 * and the timer runs once the first take-off has happened. Landing starts a coroutine that lets
 * passengers off near their destinations. Citizens board through BoardCitizen. Completed
 * deliveries come back through AwardScore, which raises the tier of that mission type;
 * DisplayMissions then shows only the zones of the current tier.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;

public class Chopper : MonoBehaviour {
    /// <summary>
    /// Shared by every instance. UpdateMouseSensitivity changes it in steps of 0.1 and keeps it
    /// between 0.1 and 2.
    /// </summary>
    public static float g_mouseSensitivity = 1f;

    public Transform blades;
    public Transform rearBlades;
    /// <summary>
    /// Revolutions per second at full rotor speed; the blades turn slower in proportion to the
    /// rotor percentage.
    /// </summary>
    public float bladeRPS;
    public GameObject bladeBlur;

    public float forceUp;
    public float forceFwd;
    public float forceStrafe;
    /// <summary>
    /// AtPassengerCapacity compares the passenger count to this with ==.
    /// </summary>
    public int maxPassengers;
	/// <summary>
	/// True while passengers are being let off. Citizens poll it through Unloading() and hold still
	/// until it clears.
	/// </summary>
	private bool unloading;

    /// <summary>
    /// This and baseRb are cleared and found again on every physics step by CalculateAltitude.
    /// </summary>
    public GameObject baseObject;
    public Rigidbody baseRb;

    [System.NonSerialized]
    public ZoneManager currentZone;

    public CitizenManager citizenManager;
    private MissionZone[] mzs;

    // movement
    private float rotorSpeedCurrentPct;
    /// <summary>
    /// Ceiling for the lift ramp, measured from terrain only, so buildings below do not lower it.
    /// </summary>
    public float maxAbsoluteAltitude;
    /// <summary>
    /// Height above terrain or buildings. It is 100 when the raycast hits nothing within 100 units.
    /// </summary>
    private float currentAltitude;
    private float currentAbsoluteAltitude;
    /// <summary>
    /// Added to the world centre of mass to give the point where thrust is applied.
    /// </summary>
    public Vector3 movementCenterOffset;
    public Transform targetRotationTransform;

    // sound/visuals
    public AudioSource chopSound;
    public AudioSource whirSound;
    public Projector groundWashProjector;
    public ParticleSystem rotorWashObj;
    public NavMeshObstacle navDangerZone;

    // game state
    public UIManager uiManager;
    public List<Citizen> nearbyCitizens;
    public List<Citizen> loadedCitizens;
    public AudioClip pickupSound;
    public AudioClip cashSound;

    private int currentScore;
    /// <summary>
    /// -200 means no timed mission is running; UpdateTimer and the pitch logic test for it.
    /// </summary>
    public float secondsLeft;
    /// <summary>
    /// Set by the first take-off. The timer does not advance until then.
    /// </summary>
    private bool started;
    [System.NonSerialized]
    public bool landed;
    private Rigidbody rb;
    [System.NonSerialized]
    public Transform myT;

    /// <summary>
    /// Static so other scripts can read it without a reference. While it is true, FixedUpdate does
    /// nothing.
    /// </summary>
    public static bool gameOver;

    /// <summary>
    /// Gains for Stabalize: the stability values set how far ahead the angular velocity is
    /// projected, and the speed values squared scale the torque.
    /// </summary>
    public float upStability = 0.3f;
    public float upSpeed = 2f;
    public float fwdStability = 1f;
    public float fwdSpeed = 2f;
    public float landedVelocity = 2f;
    public float projectorMaxDist = 5f;

    /// <summary>
    /// Layer indices, turned into raycast masks by shifting, e.g. 1 &lt;&lt; 8 for terrain.
    /// </summary>
    public static int LAYER_TERRAIN = 8;
    public static int LAYER_BUILDINGS = 9;
    public static int LAYER_CHOPPER = 10;
    public static int LAYER_CITIZENS = 13;



    public float totalMinutes = 10f;
	/// <summary>
	/// Each tier starts at 1 and goes up by one for every completed mission of its type.
	/// </summary>
	public int transportTier = 1;
	public int CheckpointTier = 1;
	public int HerdTier = 1;
	public int ChaseTier = 1;
    
    void Start () {
        rb = GetComponent<Rigidbody>();
        myT = transform;
        gameOver = false;
        // Starts with no timer running.
        secondsLeft = -200f;
        
        CheckPoints = GameObject.FindGameObjectsWithTag("TourCheckPoint");
        multiplier = 1;

    }
	
    void FixedUpdate () {
        if (gameOver) return;

        UpdateMouseSensitivity();
        CalculateAltitude();
        UpdateFlyingPhysics();

        // Degrees to turn this step. For example, 5 RPS at full rotor with a 0.02 s step gives 360
        // × 5 × 1 × 0.02 = 36 degrees. The rear blades turn the opposite way.
        float rotateAmount = 360f * bladeRPS * rotorSpeedCurrentPct * Time.fixedDeltaTime;
        blades.Rotate(0,-rotateAmount,0, Space.Self);
        rearBlades.Rotate(0, rotateAmount, 0, Space.Self);

        // Switches to the blur mesh once the rotor passes 30 % speed.
        bladeBlur.SetActive(rotorSpeedCurrentPct > 0.3f);

        UpdateSound();
        UpdateLandedState();
        if (started) {
            UpdateTimer();
        }

        // A zero arrowTarget means no target has been set yet.
        if(arrowTarget != Vector3.zero)
            CheckPointArrow.transform.LookAt(arrowTarget);
        DisplayMissions();
	}
    /// <summary>
    /// Shows a zone only when its Tier equals the current tier of its mission type. Zones of any
    /// other type are hidden.
    /// </summary>
    void DisplayMissions()
    {
        if (mzs != null)
        {
            for (int i = 0; i < mzs.Length; i++)
            {
                if (mzs[i].missionType == MissionZone.MissionType.Transport)
                {
                    if (mzs[i].Tier == transportTier)
                    {
                        mzs[i].SetDisplayed(true);
                    }
                    else
                    {
                        mzs[i].SetDisplayed(false);
                    }
                }
                else if (mzs[i].missionType == MissionZone.MissionType.Tour)
                {
                    if (mzs[i].Tier == CheckpointTier)
                    {
                        mzs[i].SetDisplayed(true);
                    }
                    else
                    {
                        mzs[i].SetDisplayed(false);
                    }
                }
                else if (mzs[i].missionType == MissionZone.MissionType.Herding)
                {
                    if (mzs[i].Tier == HerdTier)
                    {
                        mzs[i].SetDisplayed(true);
                    }
                    else
                    {
                        mzs[i].SetDisplayed(false);
                    }
                }
                else if (mzs[i].missionType == MissionZone.MissionType.Chase)
                {
                    if (mzs[i].Tier == ChaseTier)
                    {
                        mzs[i].SetDisplayed(true);
                    }
                    else
                    {
                        mzs[i].SetDisplayed(false);
                    }
                }
                else
                {
                    mzs[i].SetDisplayed(false);
                }

            }
        }
        else
        {
            // The first call only caches the zones; showing and hiding starts on the next physics
            // step.
            mzs = GameObject.FindObjectsOfType<MissionZone>();
        }
    }
    /// <summary>
    /// Makes two downward casts of up to 100 units. The terrain-only cast gives the height used for
    /// the ceiling. The terrain-and-buildings cast gives the landing height, the ground-wash point
    /// and the surface below.
    /// </summary>
    void CalculateAltitude () {
        Ray downRay = new Ray(myT.position, -Vector3.up);

        currentAltitude = 100;
        currentAbsoluteAltitude = 100;
        // Used for the ground wash when nothing is hit.
        Vector3 groundPoint = myT.position - 100 * Vector3.up;
        
        int layerMask = 1 << Chopper.LAYER_TERRAIN;
        RaycastHit hitInfo;
        if (Physics.Raycast(downRay, out hitInfo, 100, layerMask)) {
            currentAbsoluteAltitude = hitInfo.distance;
        }

        layerMask = 1 << Chopper.LAYER_TERRAIN | 1 << Chopper.LAYER_BUILDINGS;

        // Cleared first, so a miss leaves no stale surface for UpdateLandedState or UnloadCitizen.
        baseObject = null;
        baseRb = null;

        if (Physics.Raycast(downRay, out hitInfo, 100, layerMask)) {
            currentAltitude = hitInfo.distance;
            groundPoint = hitInfo.point;

            baseObject = hitInfo.collider.gameObject;
            if (baseObject) {
                Transform search = baseObject.transform;
                // Climbs to the topmost ancestor that still has a collider, so a compound collider
                // resolves to the Rigidbody at its root. baseRb may stay null.
                while (search.parent && search.parent.GetComponent<Collider>() != null) {
                    search = search.parent;
                }

                baseRb = search.gameObject.GetComponent<Rigidbody>();
            }
        }

        UpdateGroundWash(groundPoint);
    }
    /// <summary>
    /// Counts down only positive values. The step that takes it below zero triggers GameOver and
    /// goes back to -200. For example, 0.01 minus a 0.02 s step gives -0.01, which ends the game.
    /// The UI gets the value every step, including -200.
    /// </summary>
    void UpdateTimer()
    {
        if (secondsLeft > -200)
        {
            if (secondsLeft > 0)
            {
                secondsLeft -= Time.fixedDeltaTime;

                if (secondsLeft < 0)
                {
                    GameOver();
                    secondsLeft = -200;
                    
                }
            }
            else
            {
                // Any value between -200 and 0 is held at 0.
                secondsLeft = 0;
            }
            if (secondsLeft < 10)
            {
                // Raises the music pitch during the last 10 seconds.
                Camera.main.GetComponent<AudioSource>().pitch = 1.1f;
            }
            
        }
        else
        {
            Camera.main.GetComponent<AudioSource>().pitch = 1;
        }
        uiManager.SetTimer(secondsLeft);
    }
    /// <summary>
    /// Each bracket key press moves sensitivity by 0.1. For example, 1.0 becomes 1.1, which is
    /// rounded to one decimal and clamped to 0.1–2.
    /// </summary>
    void UpdateMouseSensitivity()
    {
        float newSensitivity = g_mouseSensitivity;

        if (Input.GetKeyDown(KeyCode.RightBracket))
            newSensitivity += 0.1f;
        if (Input.GetKeyDown(KeyCode.LeftBracket))
            newSensitivity -= 0.1f;

        // Rounding to tenths stops float error from building up over repeated presses.
        newSensitivity = Mathf.Round(newSensitivity * 10) / 10;
        g_mouseSensitivity = Mathf.Clamp(newSensitivity, 0.1f, 2);
    }

    void UpdateFlyingPhysics () {
        // n seconds
        float secondsToFullSpeed = 5;
        // 0.2 per second, so the rotor takes 5 seconds to go from 0 to full.
        float acceleration = 1 / secondsToFullSpeed;

        bool liftHeld = Input.GetMouseButton(0);
        bool inMenu = UIManager.InMenu();

        if (inMenu) liftHeld = false;

        if (liftHeld) {
            rotorSpeedCurrentPct = Mathf.Min (1, rotorSpeedCurrentPct + acceleration * Time.fixedDeltaTime);
        } else {
            // Spins down at half that rate, taking 10 seconds from full to stopped.
            rotorSpeedCurrentPct = Mathf.Max (0, rotorSpeedCurrentPct - acceleration * 0.5f * Time.fixedDeltaTime);
        }

        // Near the ground, lift and steering need 30 % rotor. More than 1 unit up, 10 % is enough.
        float minSpeedPct = 0.3f;

        if (currentAltitude > 1) {
            minSpeedPct = 0.1f;
        }

        // Lift is applied only while the button is held, no menu is open and the rotor is above
        // the minimum.
        bool enableForces = liftHeld && rotorSpeedCurrentPct > minSpeedPct;

        float fwdInput = forceFwd * Input.GetAxisRaw("Vertical");
        float strafeInput = forceStrafe * Input.GetAxisRaw("Horizontal");

        if (inMenu) {
            fwdInput = 0;
            strafeInput = 0;
        }

        // Below the minimum rotor speed, horizontal input is ignored even without lift held.
        if(rotorSpeedCurrentPct < minSpeedPct) {
            fwdInput = 0;
            strafeInput = 0;
        }

        Vector3 worldCOM = rb.worldCenterOfMass + movementCenterOffset;
        Vector3 forcesToApply = Vector3.zero;
        if (enableForces) {
            float upMag = forceUp;
            // reduce upward force right beneath the max altitude to prevent chopper bouncing at 
            // max altitude
            float rampStartAltitude = 0.65f * maxAbsoluteAltitude;
            // Above 65 % of the ceiling, lift blends from forceUp toward 0.9 × gravity. For
            // example, with a ceiling of 100 the ramp starts at 65; at 82.5 the blend is 0.5,
            // giving halfway between forceUp and about 8.83 under default gravity.
            if (currentAbsoluteAltitude > rampStartAltitude) {
                float a0 = -Physics.gravity.y * 0.9f; // at max altitude
                float a1 = forceUp; // at ramp altitude;
                float curAlt = Mathf.Clamp((currentAbsoluteAltitude - rampStartAltitude) / (maxAbsoluteAltitude - rampStartAltitude), 0, 1);
                upMag = Mathf.Lerp(a1, a0, curAlt);
            }
                
            forcesToApply = upMag * Vector3.up;
        }

        // Forward and right are flattened and normalised, so a tilted body still pushes
        // horizontally at full strength.
        Vector3 fwd = myT.forward;
        fwd.y = 0;
        fwd.Normalize();
        Vector3 right = myT.right;
        right.y = 0;
        right.Normalize();

        forcesToApply += fwd * fwdInput;
        forcesToApply += right * strafeInput;

        // A nonzero movementCenterOffset moves the force off the centre of mass, so it also adds
        // torque.
        rb.AddForceAtPosition (forcesToApply, worldCOM);

        Stabalize();
    }

    void UpdateSound() {
        chopSound.enabled = rotorSpeedCurrentPct > 0.1f;
        // Lerp clamps at the top, so pitch reaches 4.5 at 75 % rotor. Volume follows the rotor
        // percentage directly.
        chopSound.pitch = Mathf.Lerp(1.5f, 4.5f, rotorSpeedCurrentPct / 0.75f);
        chopSound.volume = rotorSpeedCurrentPct;

        whirSound.volume = rotorSpeedCurrentPct * 0.25f;
    }

    void UpdateGroundWash(Vector3 groundPoint) {
        // The projector reaches out in proportion to rotor speed, up to projectorMaxDist.
        groundWashProjector.farClipPlane = rotorSpeedCurrentPct * projectorMaxDist;
        rotorWashObj.gameObject.transform.position = groundPoint + Vector3.up * 0.1f;

        // Dust shows only when lower than 5 units with the rotor above 25 %. Play and Stop are
        // called only on a change, which keeps the particles from restarting.
        bool showWash = currentAltitude < 5 && rotorSpeedCurrentPct > 0.25f;
        if(showWash && !rotorWashObj.isPlaying) {
            rotorWashObj.Play();
        } else if (!showWash && rotorWashObj.isPlaying) {
            rotorWashObj.Stop();
        }
    }

    void Stabalize() {
        // Predicts where the up vector will point after turning by the current angular velocity,
        // scaled by upStability / upSpeed. Acting on this future orientation damps wobble.
        Vector3 rot = Quaternion.AngleAxis( rb.angularVelocity.magnitude * Mathf.Rad2Deg * upStability / upSpeed, rb.angularVelocity) * myT.up;
        Vector3 axis = Vector3.Cross(rot, Vector3.up);
        // The torque axis tips the predicted up toward world up with strength upSpeed².
        GetComponent<Rigidbody>().AddTorque(axis * (upSpeed * upSpeed));

        // Heading is aligned only when more than 1 unit up, so a landed chopper is not turned on
        // the ground.
        bool doFwdStabalize = currentAltitude > 1;
        if(doFwdStabalize) {
            Vector3 targetFwd = targetRotationTransform.forward;
            targetFwd.y = 0;
            targetFwd.Normalize();

            Vector3 myFwd = myT.forward;
            myFwd.y = 0;
            myFwd.Normalize();

            Vector3 newFwd = Quaternion.AngleAxis( rb.angularVelocity.magnitude * Mathf.Rad2Deg * fwdStability / fwdSpeed, rb.angularVelocity) * myFwd;
            // The cross product of the flattened predicted forward and the target forward gives a
            // yaw torque toward the target transform's heading.
            Vector3 fwdAxis = Vector3.Cross(newFwd, targetFwd);

            rb.AddTorque(fwdAxis * (fwdSpeed * fwdSpeed));
        }
    }
    
    public void SetZone(ZoneManager zone) {
        // Reassigns missions only when a zone was already set and the new one differs.
        if (zone != currentZone && currentZone != null) {
            currentZone = zone;
            citizenManager.AssignMissions();
        } 
    }

    /// <summary>
    /// Counts as landed when lower than 1 unit and slower than landedVelocity, either in absolute
    /// terms or relative to the Rigidbody below. The relative test lets a chopper resting on a
    /// moving body count as landed.
    /// </summary>
    void UpdateLandedState() {
        float relActiveVelocity = 0;
        if(baseRb) {
            relActiveVelocity = (rb.velocity - baseRb.velocity).magnitude;
        }

        if(rb.velocity.magnitude < landedVelocity || 
            ( baseRb && relActiveVelocity < landedVelocity)) {
            if(currentAltitude < 1) {
                if(!landed) {
                    Landed();
                }
                // Returns early so an ongoing landing does not fall through to TakeOff.
                return;
            }
        }

        if(landed) {
            TakeOff();
        }
    }

    void Landed() {
        landed = true;
        navDangerZone.enabled = false;
        // unload passengers
        StopCoroutine("UnloadCitizens");
        StartCoroutine("UnloadCitizens");

    }

	IEnumerator UnloadCitizens() {
		unloading = true;

		// Goes backwards because UnloadCitizen removes entries from loadedCitizens.
		for(int i = loadedCitizens.Count - 1; i >= 0; i--) {
			Citizen c = loadedCitizens[i];
			float radius = c.currentMission.missionRadius;
			// Only passengers whose mission target is within missionRadius of them get off here.
			// Boarded citizens are parented to the chopper, so their position is roughly the
			// landing spot.
			if((c.currentMission.myT.position - c.transform.position).sqrMagnitude < radius * radius) {
				if(loadedCitizens[i] != null) {
					UnloadCitizen(loadedCitizens[i]);
				}
				// The half-second wait happens only after someone gets off.
				yield return new WaitForSeconds(0.5f);
			}
		}
		unloading = false;
	}
    /// <summary>
    /// Unloads every passenger at once, wherever they are, and ends any timed mission.
    /// </summary>
    public void DumpPassengers(){
        StopCoroutine("UnloadCitizens");
        unloading = true;
        for (int i = loadedCitizens.Count - 1; i >= 0; i--)
        {
            if (loadedCitizens[i] != null)
            {
                UnloadCitizen(loadedCitizens[i]);
            }
        }
        SetTimer(-200);
        unloading = false;
    }
	public bool Unloading() {
		return unloading;
	}

    /// <summary>
    /// Interrupts any unload in progress. The first take-off also starts the timer.
    /// </summary>
    void TakeOff() {
		unloading = false;
		StopCoroutine("UnloadCitizens");
		
        landed = false;
        navDangerZone.enabled = true;

        if(!started) {
            started = true;
        }
    }

    public void OnTriggerEnter (Collider other) {
        Citizen c = other.GetComponent<Citizen>();
        // The list check stops a citizen that is already tracked from being notified twice.
        if(c && !nearbyCitizens.Contains(c)) {
            nearbyCitizens.Add(c);
            c.NotifyChopperNear(this);
        }
    }

    public void OnTriggerExit (Collider other) {
        Citizen c = other.gameObject.GetComponent<Citizen>();
        if(c && nearbyCitizens.Contains(c)) {
            nearbyCitizens.Remove(c);
        }
    }

    /// <summary>
    /// Called by the citizen, which then hides and parents itself in Citizen.Board.
    /// </summary>
    public void BoardCitizen(Citizen c) {
        loadedCitizens.Add(c);

        GetComponent<AudioSource>().PlayOneShot (pickupSound);

        uiManager.UpdatePassengerGrid(this);
    }

    /// <summary>
    /// Citizen.Unloaded runs first, which may call AwardScore before the passenger list is updated.
    /// </summary>
    public void UnloadCitizen (Citizen c) {
        c.Unloaded(this);
        loadedCitizens.Remove(c);
        uiManager.UpdatePassengerGrid(this);

        // When landed on a Rigidbody, the citizen stops navigating, stops its coroutines and is
        // parented to that body so it rides along with it.
        if(baseRb) {
            c.GetComponent<NavMeshAgent>().Stop();
            c.GetComponent<NavMeshAgent>().enabled = false;
            c.StopAllCoroutines();

            c.transform.parent = baseRb.gameObject.transform;
        }
    }

    /// <summary>
    /// With time left, logs an analytics event, adds the amount, resets the multiplier and raises
    /// the tier for the mission type. The all-complete check runs after every call.
    /// </summary>
    public void AwardScore (int amt, MissionZone.MissionType mt, GameObject g) {
        if(secondsLeft > 0)
        {

            Analytics.CustomEvent("CompleteMission", new Dictionary<string, object>
            {
            { "missionID", g.name},
            { "timeRemaining", GetTimer()}
            });

            uiManager.audio.PlayOneShot(cashSound);
            currentScore += amt;
            multiplier = 1;
            uiManager.SetMessage("Mission Complete!", "You earned [00FF22]$" + amt + "[-] Try another mission.", 2.0f);
            uiManager.SetMissionFeedback("Please find a new mission");
            uiManager.SetScore(currentScore);

			if(mt == MissionZone.MissionType.Transport)
			{
				transportTier++;
			}
			else if(mt == MissionZone.MissionType.Tour)
			{
				CheckpointTier++;
			}
			else if(mt == MissionZone.MissionType.Herding)
			{
				HerdTier++;	
			}
            else if(mt == MissionZone.MissionType.Chase)
            {
                ChaseTier++;
            }
        }
        // A chase is credited here when no time remains, so it is always credited once.
        else if (mt == MissionZone.MissionType.Chase)
		{
            Debug.Log("DERP", g);
            currentScore += amt;
            uiManager.SetMessage("Mission Complete!", "You earned [00FF22]$" + amt + "[-] Try another mission.", 2.0f);
            uiManager.SetMissionFeedback("Please find a new mission");
            uiManager.SetScore(currentScore);
            ChaseTier++;
		}
		// Tiers start at 1, so this needs 5 transport, 3 tour, 2 herding and 1 chase completions.
		if(transportTier >= 6  && CheckpointTier >= 4 && HerdTier >= 3&& ChaseTier >= 2)
		{
			uiManager.SetMessage("All missions complete!", "Thanks for playing. We hope you enjoyed the game!", 20f);
			uiManager.SetMissionFeedback(string.Empty);
		}

    }

    public bool AtPassengerCapacity() {
        // Uses ==, so this is false whenever the count is anything but exactly maxPassengers.
        return loadedCitizens.Count == maxPassengers;
    }

    public void GameOver()
    {
        // Reports the score to the UI, empties the chopper, resets every mission zone and clears
        // the timer.
        uiManager.GameOver(currentScore);
        DumpPassengers();
        MissionZone[] m;
        m = GameObject.FindObjectsOfType<MissionZone>();
        for (int i = 0; i < m.Length; i++)
        {
            if (m[i] != null)
            {
                m[i].ResetMission();
            }
        }
        SetTimer(-200);
    }
    /// <summary>
    /// Finds the chopper on first use and caches it. A destroyed instance tests false, so the
    /// search runs again.
    /// </summary>
    public static Chopper Inst()
    {
        if (!instance)
        {
            instance = FindObjectOfType<Chopper>();
        }
        return instance;
    }
    private static Chopper instance;

	public void SetTimer(float a)
	{
        // Floors to whole seconds, so 12.7 becomes 12.
        secondsLeft = Mathf.FloorToInt(a);
	}

	public float GetTimer()
	{
		return this.secondsLeft;
	}

    public void SetArrowTarget(Vector3 v)
    {
        CheckPointArrow.SetActive(true);
        // FixedUpdate turns the arrow toward this point each step. ClearArrowTarget hides the
        // arrow but keeps the point.
        arrowTarget = v;
    }

    public void ClearArrowTarget()
    {
        CheckPointArrow.SetActive(false);
    }

    GameObject[] CheckPoints;
    GameObject[] CP;
    int cpc;
    int multiplier;
    public GameObject CheckPointArrow;
    Vector3 arrowTarget;
}
