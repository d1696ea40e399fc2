/*
 * Drives one mission's lifecycle from a trigger area. When the player's chopper enters, the zone
 * is selected and shows its briefing, and releasing Space starts the mission. On the first active
 * frame, guarded by oneTime, the zone activates the spawner, sets the chopper's timer, hides the
 * marker and hides every other zone. Holding Space for more than three seconds aborts the mission.
 * ResetMission tears down the spawner, timer, passengers and checkpoints; completion and the
 * herding spawner call it too. Tours step through the CP checkpoints with NextCheckPoint until the
 * last one completes the mission.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using AnimationOrTween;

public class MissionZone : MonoBehaviour 
{
    public enum MissionType { Transport, Tour, Herding, Chase }

    bool isActive;
    bool selected;
    bool oneTime;
    bool setReset;

    UIManager ui;
    public GameObject Spawner;
    public GameObject Marker;

    public float missionTime;

    public string missionTitle;
    public string missionInstructions;
    public int MissionAmount;
    public MissionType missionType;

    public int Tier = 1;

    Chopper ch;

    float abortTimer;
    CitizenManager cm;

    MissionZone[] m;

    int cpc;
    public bool Tour;
    public GameObject[] CP;

    public bool displayed;

    // Use this for initialization
	void Start () 
    {
        // The array includes this zone itself; BlockMissions skips it by reference.
        m = FindObjectsOfType(typeof(MissionZone)) as MissionZone[];
        cm = FindObjectOfType(typeof(CitizenManager)) as CitizenManager;
        ui = FindObjectOfType(typeof(UIManager)) as UIManager;
        abortTimer = 0;
	}
	
	// Update is called once per frame
	void Update() 
    {
        
        if (displayed)
        {
            if (selected)
            {
                if (!isActive)
                {
                    ui.SetMessage(missionTitle, missionInstructions, 3);

                    // The key release only sets isActive; setup happens on the next frame in the
                    // active branch.
                    if (Input.GetKeyUp(KeyCode.Space))
                        ActivateMission();

                    OpenMissions();
                }
                else
                {
                    if (!oneTime)
                    {
                        if (Spawner != null)
                            Spawner.SendMessage("ActivateSpawner", SendMessageOptions.DontRequireReceiver);
                        // ch was set when the chopper entered the trigger, which is also what made
                        // selected true.
                        ch.SetTimer(missionTime);
                        ui.SetMissionFeedback(missionTitle + "\n(Hold Space to abort.)");
                        Marker.SetActive(false);
                        // Other zones with displayed false only hide their marker, so only this
                        // mission can be taken while it runs.
                        BlockMissions();
                        setReset = false;
                        oneTime = true;
                    }
                    
                    // Releasing Space starts the abort time over, so only a 3 second hold aborts.
                    if (Input.GetKey(KeyCode.Space))
                    {
                        abortTimer += Time.deltaTime;
                        ui.SetMessage("ABORTING MISSION!!!", string.Empty, .25f);
                    }
                    else
                        abortTimer = 0;

                    // Example: at 60 frames per second, abortTimer passes 3 after about 181 frames
                    // of unbroken holding.
                    if (abortTimer > 3)
                    {
                        ui.SetMessage("Mission Aborted", string.Empty, 2);
                        ui.SetMissionFeedback("Please find a new mission");
                        if (oneTime)
                        {
                            ResetMission();
                            cm.ResetTargets();
                            oneTime = false;
                        }

                        abortTimer = 0;
                    }
                }
            }
            else
            {
                // While unselected, setReset makes ResetMission run once per deselection rather
                // than every frame; starting a mission clears setReset again.
                Marker.SetActive(true);
                OpenMissions();
                if (!setReset)
                {
                    ResetMission();
                    setReset = true;
                }
            }
        }
        else { Marker.SetActive(false); }

	}




    void ActivateMission()
    {
        isActive = true;

        Analytics.CustomEvent("ActivateMission", new Dictionary<string, object>
		{
			{"missionID", this.gameObject.name},
		});
    }

    void BlockMissions()
    {
        for (int x = 0; x < m.Length; x++)
        {
            if (m[x] != this)
            {
                m[x].SetDisplayed(false);

            }
        }
    }

    void OpenMissions()
    {
        if (m == null)
        {
            Debug.Log("NO MISSIONS");
        }
    }



    // Detect the player's chopper
    void OnTriggerEnter(Collider c)
    {
        // Entering sets both ch and selected; other tags are ignored.
        if (c.tag == "Player")
        {
            ch = c.gameObject.GetComponent<Chopper>();
            selected = true;
        }
    }

    void OnTriggerExit(Collider c)
    {
        // Exits are ignored while a mission is active, so flying out of the zone keeps the mission
        // running and keeps ch.
        if (!isActive)
        {
            if (c.tag == "Player")
            {
                ch = null;
                selected = false;
            }
            if (ui != null)
                ui.SetMessage(string.Empty, string.Empty, 0);
        }
    }


    // used to turn the mission off when your time is up, or to abort.
    public void ResetMission()
    {
        selected = false;
        isActive = false;

        if (Spawner != null)
            Spawner.SendMessage("DeactivateSpawner", SendMessageOptions.DontRequireReceiver);
        if (ch != null)
        {
            // -200 matches the threshold at or below which UIManager.SetTimer clears the timer
            // text.
            ch.SetTimer(-200);
            ch.DumpPassengers();
            
        }

        ClearCheckPoints();

        abortTimer = 0;
        oneTime = false;
        OpenMissions();
    }
    public void SetDisplayed(bool s) { displayed = s; }
    public Chopper GetChopper() { return ch; }

    /// <summary>
    /// cpc indexes the next checkpoint to reveal, and ch must be set. Example with four entries:
    /// calls at cpc 0, 1 and 2 show CP[0] to CP[2] and report "0 of 3" to "2 of 3"; the call at cpc
    /// 3 completes the mission.
    /// </summary>
    public void NextCheckPoint()
    {
        if (CP.Length > 0)
        {
            if (cpc < CP.Length - 1)
            {
                CP[cpc].GetComponent<CheckPoint>().SetShow(true);
                ch.SetArrowTarget(CP[cpc].transform.position);
                ui.SetMessage(string.Empty, "Checkpoint clear " + cpc + " of " + (CP.Length - 1), 1);
            }
            else
            {
                CheckPointsComplete();
            }
            cpc++;
        }
    }

    /// <summary>
    /// Every CP entry must carry a CheckPoint component; cpc returns to 0 even when the array is
    /// empty.
    /// </summary>
    public void ClearCheckPoints()
    {
        if (CP.Length > 0)
        {
            for (int x = 0; x < CP.Length; x++)
            {
                CP[x].GetComponent<CheckPoint>().SetShow(false);
            }

            if (ch != null)
                ch.ClearArrowTarget();
        }
        cpc = 0;
    }
    
    /// <summary>
    /// The score is awarded before ResetMission, and ch must be non-null here.
    /// </summary>
    public void MissionComplete()
    {
        ch.AwardScore(MissionAmount, missionType, this.gameObject);
        ResetMission();
        ch.DumpPassengers();
        
    }

    public void CheckPointsComplete()
    {
        ch.AwardScore(MissionAmount, missionType, this.gameObject);
        ResetMission();
        ch.DumpPassengers();
        ClearCheckPoints();
    }
}
