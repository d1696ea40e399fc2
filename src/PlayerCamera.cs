/*
 * Moves a camera pivot toward the chopper on each physics step with SmoothDamp, and turns it using
 * the look axes scaled by mouseLookSpeed and the global sensitivity. Pitch is clamped between a
 * lower limit and 80 degrees. When the pivot drops below height 5, the lower limit eases from -10
 * toward 0. Look input is ignored while UIManager reports a menu.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour 
{
    public Transform pivot;
    public Transform chopperT;

    public float mouseLookSpeed;

    public float followDamping = 0.05f;

    void Start () 
    {
	}
	
	void FixedUpdate ()
    {
        // Translation
        Vector3 targetPos = chopperT.position;
        // The velocity starts at zero on every step instead of carrying over between calls, so
        // each move depends only on the remaining gap and followDamping.
        Vector3 veocity = Vector3.zero;
        pivot.position = Vector3.SmoothDamp(pivot.position, targetPos, ref veocity, followDamping);

        // Rotation
        UpdateRotation();
	}

    void UpdateRotation()
    {
        if (!UIManager.InMenu())
        {
            float hDelta = Input.GetAxis("LookHorizontal") * mouseLookSpeed * Chopper.g_mouseSensitivity;
            float vDelta = Input.GetAxis("LookVertical") * mouseLookSpeed * Chopper.g_mouseSensitivity;

            Vector3 lookDir = pivot.rotation.eulerAngles;


            // Despite the names, hPlane and vPlane hold pitch, which the vertical axis changes,
            // while v holds yaw, which the horizontal axis changes.
            float hPlane = lookDir.x;
            // eulerAngles reports 0 to 360, so a pitch of -5 reads as 355; Clamp180 turns it back
            // into -5 before clamping.
            float vPlane = Clamp180(hPlane + vDelta);
            float vOld = lookDir.y;
            float v = vOld + hDelta;

            float minX = -10.0f;
            float maxX = 80.0f;

            if (pivot.position.y < 5)
            {
                // Example: at height 2.5 the lower limit is -5, and at height 0 it is 0, so the
                // camera cannot look upward at all.
                minX = Mathf.Lerp(0f, -10.0f, pivot.position.y / 5.0f);
            }
            vPlane = Mathf.Clamp(vPlane, minX, maxX);

            pivot.rotation = Quaternion.Euler(vPlane, v, 0);
        }

    }

    /// <summary>
    /// Shrinks delta so that the angle plus delta stays within [min, max]. Example: current 70,
    /// delta 20, max 80 gives 10.
    /// </summary>
    float clampMouseDelta(float delta, float currentAngle, float min, float max)
    {
        currentAngle = Clamp180(currentAngle);
        if (delta > 0.0f && currentAngle + delta > max)
        {
            delta = max - currentAngle;
        }

        if (currentAngle + delta < min)
        {
            delta = min - currentAngle;
        }

        return delta;
    }

    // Normalize to (-180, 180]
    float Clamp180(float angle)
    {
        // Example: 370 becomes 10, and -190 becomes 170.
        for (; angle > 180.0f; angle -= 360.0f)
            ;

        for (; angle < -180.0f; angle += 360.0f)
            ;

        return angle;
    }
}
