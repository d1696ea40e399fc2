/*
 * Tracks one zone's area through triggers. Spawn points that enter are collected and disabled, the
 * chopper's root object is told it is in this zone, and citizens are added to allCitizens and
 * given this as their current zone. Leaving citizens are removed, but their zone is cleared only
 * if it still points here. That way, a citizen that has already entered an overlapping zone keeps
 * the newer one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoneManager : MonoBehaviour
{

    #region Members

    public string zoneName;
    public Material citizenMaterial;

    public List<Citizen> allCitizens = new List<Citizen>(100);
    [System.NonSerialized]
    public List<Transform> spawnPoints = new List<Transform>(100);

    #endregion Members

    #region Public Functions

    public Transform GetRandomSpawnPoint()
    {
        int count = this.spawnPoints.Count;
        if (count > 0)
        {
            // The integer Random.Range excludes count, so any point can be picked; with no points,
            // the method returns null.
            return this.spawnPoints[Random.Range(0, count)];
        }

        return null;
    }

    public void AddSpawner(CitizenSpawnPoint spawnPoint)
    {
        this.spawnPoints.Add(spawnPoint.transform);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<CitizenSpawnPoint>() != null)
        {
            this.spawnPoints.Add(other.transform);
            // The point is recorded first and then disabled; its transform stays in the list for
            // spawning.
            other.gameObject.SetActive(false);
        }
        else if (other.gameObject.layer == Chopper.LAYER_CHOPPER)
        {
            Transform t = other.gameObject.transform;
            // The collider may sit on a child, so the walk climbs to the root, where the Chopper
            // component is expected.
            while (t.parent)
                t = t.parent;
            Chopper c = t.gameObject.GetComponent<Chopper>();
            if (c)
                c.SetZone(this);
        }
        else if (other.gameObject.layer == Chopper.LAYER_CITIZENS)
        {
            Citizen c = other.gameObject.GetComponent<Citizen>();
            // The Contains check stops a citizen with several colliders, or one that re-enters,
            // from being listed twice.
            if (c && !this.allCitizens.Contains(c))
            {
                this.allCitizens.Add(c);
                c.SetCurrentZone(this);
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == Chopper.LAYER_CITIZENS)
        {
            Citizen c = other.gameObject.GetComponent<Citizen>();
            RemoveCitizen(c);
        }
    }

    public void RemoveCitizen(Citizen c)
    {
        if (this.allCitizens.Contains(c))
        {
            this.allCitizens.Remove(c);

            // Example: a citizen that entered zone B and then left A still points at B, so leaving
            // A does not clear it.
            if (c.currentZone == this)
            {
                c.SetCurrentZone(null);
            }
        }
    }

    #endregion Public Functions
}
