using UnityEngine;


/// <summary>
/// Floating price tag whose value scales with how many citizens currently target it.
/// </summary>
public class MissionTarget : MonoBehaviour 
{
    public int baseValue = 10;
    int currentValue;

    public int missionRadius = 3;
    public Projector projector;

    public TextMesh text;

    [System.NonSerialized]
    public Transform myT;

    private int numTargets;

    // Use this for initialization
	void Start ()
    {
        projector.orthographicSize = missionRadius;
	}
	
	// Update is called once per frame
	void Update ()
    {
        Chopper c = Chopper.Inst();
        
        // The forward assignment below overrides this rotation, so text faces away from the camera
        // as TextMesh needs to read correctly.
        text.transform.LookAt(Camera.main.transform);

        Vector3 dirToCam = (transform.position - Camera.main.transform.position).normalized;
        text.transform.forward = dirToCam;


        float distToPlayer = (c.myT.position - transform.position).magnitude;
        // Text grows with distance so it stays legible: 125 units away gives t 0.5 and scale
        // 1.375; 250 or more caps at 2.5.
        float t = Mathf.Clamp(distToPlayer / 250, 0, 1);
        float scale = Mathf.Lerp(0.25f, 2.5f, t);

        text.gameObject.transform.localScale = new Vector3(scale, scale, scale);

        // Recalculated every frame, so a base value set after Activate is shown too.
        RecalculateValue();

        
	}

    public void Activate(Citizen targetCitizen)
    {
        numTargets++;
        this.gameObject.SetActive(true);
        RecalculateValue();
    }

    public void Deactivate(Citizen targetCitizen)
    {
        numTargets--;
        // Hidden once the last target deactivates; counts can go negative if Deactivate outruns
        // Activate.
        this.gameObject.SetActive(numTargets > 0);
        RecalculateValue();
    }

    public void RecalculateValue()
    {
        currentValue = numTargets * baseValue;
        text.text = "$" + currentValue.ToString("n0");
    }
}
