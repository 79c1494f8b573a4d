/*
 * Keeps a trail 5 units behind a motorboat on Z, updating ten times a second while keeping its own
 * height.
 */
using UnityEngine;

public class MotorboatWaterTrail : MonoBehaviour
{
    [SerializeField]
    private GameObject motorboat;

    private void Start()
    {
        // With no boat assigned, the component disables itself and no repeating update is
        // scheduled.
        if(motorboat == null)
        {
            enabled = false;
        }
        else
        {
            InvokeRepeating("TrailPositionUpdate", 0.0f, 0.1f);
        }
    }

    private void TrailPositionUpdate()
    {
        // The trail deactivates itself once the boat is inactive; the position is still updated
        // during that call.
        if(!motorboat.activeSelf)
        {
            gameObject.SetActive(false);
        }
        transform.position = new Vector3(motorboat.transform.position.x, transform.position.y, motorboat.transform.position.z-5.0f);
    }
}
