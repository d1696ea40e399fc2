/*
 * Moves a NavMesh agent in short random wandering hops, and makes it flee straight away from its
 * assigned chopper whenever that chopper is within scareDistance. Update checks for fear each
 * frame while the critter is unlocked, and restarts wandering when the critter goes from scared to
 * calm. While locked, the critter halts every frame. A separate coroutine plays one randomly
 * chosen clip at random intervals of 5 to 10 seconds. The chopper and the lock state are set from
 * outside through SetChopper and SetLocked.
 */
using UnityEngine;
using System.Collections;

public class Critter : MonoBehaviour 
{
    NavMeshAgent navAgent;
    Chopper targetChopper;
    CitizenManager cm;

    bool scared;
    bool locked;
    float scareDistance = 15;
	
    public AudioClip[] randomSounds;
	// Use this for initialization
	void Start () 
    {
        cm = FindObjectOfType<CitizenManager>();
        navAgent = GetComponent<NavMeshAgent>();
        Wander();
        StartCoroutine(PlayRandomSounds());
	}
	
	// Update is called once per frame
	void Update() 
    {
        if (!locked)
        {
            bool wasScared = scared;
            scared = CheckChopperDistance();

            if (scared)
            {
                navAgent.Stop();
                // Stopping by string name only affects coroutines started by name, which is how
                // Wander starts WanderAround.
                StopCoroutine("WanderAround");
                navAgent.SetDestination(ScaredRunTarget());
                navAgent.Resume();
            }
            else if (wasScared)
            {
                navAgent.Stop();
                // Wandering restarts once the critter calms down; it then picks a new random
                // target every 1 to 4 seconds.
                Wander();
            }
        }
        else
        {
            StopCoroutine("WanderAround");
            navAgent.Stop();
        }
        
	}

    public void Wander()
    {
        // A critter that is not on a NavMesh is destroyed here, since none of the agent calls can
        // work for it.
        if (navAgent.isOnNavMesh)
            navAgent.Stop();
        else
            Destroy(gameObject);
        StopCoroutine("WanderAround");
        StartCoroutine("WanderAround");
    }

    IEnumerator PlayRandomSounds()
    {
        if (randomSounds.Length > 0)
        {
            // The clip is picked once, before the loop, so every later play repeats that same
            // clip; an empty array ends the coroutine at once.
            AudioClip clip = randomSounds[Random.Range(0, randomSounds.Length)];
            while (true)
            {
                yield return new WaitForSeconds(Random.Range(5f, 10f));
                GetComponent<AudioSource>().PlayOneShot(clip);
            }
        }
    }

    IEnumerator WanderAround()
    {
        while(true)
        {
            // The target is two units away in a random horizontal direction, measured from
            // wherever the critter stands now.
            Vector3 target = transform.position + RandomDirectionOnGround() * 2;
            if (navAgent.isOnNavMesh)
            {
                navAgent.SetDestination(target);
                navAgent.Resume();    
            }
            
            yield return new WaitForSeconds(Random.Range(1f, 4f));
        }
    }

    Vector3 ScaredRunTarget()
    {
        // Example: critter at (0,0,0) and chopper at (4,0,3) give an offset of (-4,0,-3), which
        // normalizes to (-0.8,0,-0.6), so the target is (-2.4,0,-1.8). The height difference is
        // part of the offset, so a chopper high overhead shortens the horizontal run.
        Vector3 target = transform.position - targetChopper.transform.position;
        target.Normalize();
        return transform.position + target*3;
    }

    Vector3 RandomDirectionOnGround()
    {
        // The integer overload of Random.Range gives a whole angle from 0 to 359 around the up
        // axis.
        return Quaternion.AngleAxis(Random.Range(0, 360), Vector3.up) * Vector3.forward;
    }

    public void SetChopper(Chopper tc)
    {
        targetChopper = tc;
    }

    bool CheckChopperDistance()
    {
        if (targetChopper != null)
        {
            float currentDist = Vector3.Distance(targetChopper.transform.position, transform.position);
            // The comparison is strict, so a chopper exactly 15 units away does not scare the
            // critter.
            if (currentDist < scareDistance)
                return true;
            return false;
        }

        return false;
    }

    public void SetLocked(bool l) { locked = l; }
    public bool GetLocked() { return locked; }
}
