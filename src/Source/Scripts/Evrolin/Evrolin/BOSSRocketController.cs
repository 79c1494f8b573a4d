/*
 * A pooled homing rocket: Reset places it at a launch transform, randomizes its speed, turn rate,
 * spin direction and launch angle, then detaches and activates it. Each physics step while its
 * mesh is visible, it turns toward the main camera, flies forward, stays at or above y = 0 and
 * spins its mesh. Being shot, hitting the player or leaving view all end in RemoveRocket, which
 * hides the rocket and leaves it ready for the next Reset.
 */
using UnityEngine;

public class BOSSRocketController : MonoBehaviour {

    [SerializeField]
    private MeshRenderer mainMeshRenderer;

    [SerializeField]
    private TrailRenderer rocketTrail;

    [SerializeField]
    private Transform fireFXTransform;

    /// <summary>
    /// Set by Reset and cleared by RemoveRocket, so the boss's spawned count drops only once per
    /// launch even if removal runs several times.
    /// </summary>
    private bool rocketActive = false;
    private float speed = 10.0f;
    private float homingSensitivity;
    private float initialSensitivity = -0.25f;
    private float homingSensitivityIncrement;
    private float initialIncrement = 0.01f;
    private float angleRangeXhalf;
    private float angleRangeYhalf;
    private float rotationDirection;
    private float initialTrailTime;
    private Vector3 relativePosition;
    private Vector3 explosionScale = new Vector3(0.005f, 0.005f, 0.005f);
    private Quaternion rotation;
    private Transform myTransform;
    private Transform targetTransform;
    private Transform tempTransform;
    private Transform renderTransform;
    private Transform bossTransform;
    private Transform trailTransform;
    private Transform pooledExplosionTransform;
    private GameObject myGameObject;
    private GameObject pooledExplosion;

    [SerializeField]
    private AudioSource rocketFireAudio;

    private Rigidbody myRigidbody;

    private void Awake() {
        myGameObject = gameObject;
        myTransform = transform;
        trailTransform = rocketTrail.transform;
        targetTransform = Camera.main.transform;
        renderTransform = mainMeshRenderer.transform;
        initialTrailTime = rocketTrail.time;
        myRigidbody = GetComponent<Rigidbody>();
        // Starts hidden; only Reset makes it visible.
        myGameObject.SetActive (false);
    }

    private void FixedUpdate() {
        // Going off-screen counts as a miss and removes the rocket.
        if (mainMeshRenderer.isVisible) {
            relativePosition = targetTransform.position - myTransform.position;
            rotation = Quaternion.LookRotation(relativePosition);
            // Sensitivity starts negative and Slerp clamps t to 0..1, so the rocket flies straight
            // at first. With start -1 and increment 0.01, the increment grows each step, and
            // turning begins after about 14 steps.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rotation, homingSensitivity * Time.deltaTime);
            myTransform.Translate(0, 0, speed * Time.deltaTime, Space.Self);
            if (myTransform.position.y < 0) {
                // Lifts the rocket back to ground level instead of letting it sink below y = 0.
                myTransform.Translate(0, -myTransform.position.y, 0, Space.World);
            }
            homingSensitivity += homingSensitivityIncrement;
            homingSensitivityIncrement += initialIncrement;
            // Faster rockets spin their mesh faster, in the random direction chosen by Reset.
            renderTransform.Rotate(0, 0, rotationDirection * (speed * 0.5f), Space.Self);
            // Movement comes only from Translate, so this clears any velocity that collisions
            // leave.
            myRigidbody.velocity = Vector3.zero;
        } else {
            RemoveRocket();
        }
    }

    public void Reset (Transform newLaunchPosition, float newSpeed, float newTurnSpeed, float launchAngleRangeX, float launchAngleRangeY) {
        // Takes back the trail that RemoveRocket detached, and restores its original time.
        trailTransform.parent = fireFXTransform;
        trailTransform.localPosition = Vector3.zero;
        trailTransform.localRotation = Quaternion.identity;
        rocketTrail.time = initialTrailTime;
        rocketTrail.Clear ();
        rocketTrail.enabled = true;
        rocketFireAudio.pitch = Random.Range (0.9f, 1.1f);
        rocketFireAudio.enabled = true;

        // Parents to the launch point and zeroes the local pose to copy its position and facing.
        myTransform.parent = newLaunchPosition;
        myTransform.localPosition = Vector3.zero;
        myTransform.localRotation = Quaternion.identity;

        rotationDirection = Random.value < 0.5f ? 1 : -1;
        angleRangeXhalf = launchAngleRangeX  * 0.5f;
        angleRangeYhalf = launchAngleRangeY  * 0.5f;

        speed = Random.Range (newSpeed * 0.8f, newSpeed * 1.2f);
        initialSensitivity = Random.Range (-newTurnSpeed * 1.1f, -newTurnSpeed * 0.75f);
        initialIncrement = Random.Range (0.005f, 0.025f);
        homingSensitivity = initialSensitivity;
        homingSensitivityIncrement = initialIncrement;

        // Each range is split around zero; for example, a range of 30 gives up to ±15 degrees.
        myTransform.Rotate (Random.Range (-angleRangeXhalf, angleRangeXhalf), Random.Range (-angleRangeYhalf, angleRangeYhalf), 0, Space.Self);

        // Moved off the launcher so later launcher motion does not carry the rocket.
        myTransform.parent = MasterController.instance.NullParentController.GetTransform();

        myGameObject.SetActive(true);
        rocketActive = true;
    }

    public void TakeShot() {
        MasterController.instance.GameController.IncrementBossHits ();
        ExplosionFX ();
        rocketTrail.Clear ();
        rocketTrail.enabled = false;
        RemoveRocket();
    }

    public void HitPlayer () {
        MasterController.instance.GameController.LoseLife (true);
        rocketTrail.Clear ();
        rocketTrail.enabled = false;
        RemoveRocket ();
    }

    public void RemoveRocket() {
        if (rocketActive){
            MasterController.instance.BOSSController.DecrementRocketsSpawnedQuantity ();
            rocketActive = false;
        }
        // The trail stays in the scene after the rocket is hidden, fading over 0.75 seconds.
        trailTransform.parent = MasterController.instance.NullParentController.GetTransform ();
        rocketTrail.time = 0.75f;
        rocketFireAudio.enabled = false;
        myGameObject.SetActive(false);
    }

    public bool GetRocketActive () {
        return rocketActive;
    }

    void ExplosionFX() {
        MasterController.instance.CameraShake.Use (1.0f, 0.2f);
        pooledExplosion = MasterController.instance.ShotController.FXExplosionPoolerScript.GetPooledObject ();
        pooledExplosionTransform = pooledExplosion.transform;
        pooledExplosionTransform.position = myTransform.position;
        pooledExplosionTransform.localScale = explosionScale;
        // Turned off and on again so the pooled effect restarts even if it was already active.
        pooledExplosion.SetActive (false);
        pooledExplosion.SetActive (true);
    }
}
