/*
 * Spawns a single chase character while activated and destroys it while deactivated, wiring the
 * character to the parent MissionZone and its chopper. The spawner must sit under an object with a
 * MissionZone. oneTime limits spawning to once per activation. While inactive, Reset runs every
 * frame, clearing that flag, destroying the character and dropping the chopper.
 */
using UnityEngine;

public class ChaseSpawner : MonoBehaviour {

    public GameObject ChasePFB;
    public ChaseCharacter cc;
    private Chopper chop;

    private bool oneTime = false;
    public int SpawnCount = 1;

    private bool activate = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Reading the chopper again each frame overrides any value passed to SetChopper.
        chop = transform.parent.gameObject.GetComponent<MissionZone>().GetChopper();
        if (activate)
        {
            if (!oneTime)
            {
                Vector3 spawnPos = transform.position;
                GameObject t = (GameObject)Instantiate(ChasePFB, spawnPos, Quaternion.identity);
                cc = t.GetComponent<ChaseCharacter>();
                cc.SetChopper(chop);
                cc.mz = transform.parent.gameObject.GetComponent<MissionZone>();
                oneTime = true;
            }
        }else{
            Reset();
        }
    }

    public void SetChopper(Chopper c)
    {
        chop = c;
    }
    public void ActivateSpawner()
    {
        activate = true;
    }
    public void DeactivateSpawner()
    {
        activate = false;
    }
    private void ClearCritters()
    {
        if (cc != null)
        {
            Debug.Log("CLEARING");
            Destroy(cc.gameObject);
        }

    }
    private void Reset()
    {
        oneTime = false;
        ClearCritters();
        chop = null;
    }

}
