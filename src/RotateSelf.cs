/*
 * Spins the object around its local z axis at speed per second unless paused; ResetEuler sets its
 * world rotation to (90, 0, 0).
 */
using UnityEngine;

public class RotateSelf : MonoBehaviour
{
    public float speed = 100;
    public bool pause;

    public void ResetEuler() => transform.eulerAngles = new Vector3(90, 0, 0);

    void LateUpdate()
    {
        if (pause)
            return;
        transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
