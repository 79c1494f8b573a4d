/*
 * Turns the view from device motion. When a gyroscope exists, it rotates player each frame by the
 * unbiased rotation rates. Otherwise it calibrates the accelerometer once and pushes this object's
 * Rigidbody with torque. A gyroscope takes priority when both sensors are present. One frame after
 * Start, the Rigidbody's isKinematic flag is flipped and flipped back.
 */
using UnityEngine;
using System.Collections;

public class HeadTracking : MonoBehaviour
{
    [SerializeField] GameObject player;
    [SerializeField] float increment;
    [SerializeField] Vector3 fixedAcceleration;

    float initialOrientationX;
    float initialOrientationY;
    float initialOrientationZ;

    bool gyroAvailable;
    bool acceAvailable;
    bool isCalibrating;

    Matrix4x4 calibrationMatrix;
    Vector3 zeroAc;
    Vector3 curAc;
    Rigidbody myRigidbody;

    [SerializeField]
    bool unityRemote;

    [SerializeField]
    InputMode inputMode;

    [SerializeField] float fator = 1f;
    [SerializeField] float fatorAcce = 1f;
    [SerializeField] float fatorX = 30f;
    [SerializeField] float fatorY = 2f;

    [SerializeField] float plusFator = 30f;


    void Start()
    {
        myRigidbody = GetComponent<Rigidbody>();

        if(SystemInfo.supportsGyroscope)
        {
            gyroAvailable = true;
            Input.gyro.enabled = true;
        }
        else if(SystemInfo.supportsAccelerometer)
        {
            acceAvailable = true;
            CalibrateAccelerometer();
        }

        StartCoroutine(ResetMyRigidbody());
    }

    void Update()
    {
        if(gyroAvailable)
        {
            // Nothing in this class assigns the initialOrientation fields, so each axis is rotated
            // by the negated x and y rates and the positive z rate, times fator.
            player.transform.Rotate((initialOrientationX - Input.gyro.rotationRateUnbiased.x) * fator,
                                    (initialOrientationY - Input.gyro.rotationRateUnbiased.y) * fator,
                                    ((initialOrientationZ + Input.gyro.rotationRateUnbiased.z)) * fator);
            

        }
        else if(acceAvailable)
        {
            fixedAcceleration = calibrationMatrix.MultiplyVector(Input.acceleration);

            // With the defaults of 30 and 30, the factor is 900. A calibrated y reading of -0.1
            // and an increment of 0 give 0.1 × 900 = 90 × deltaTime of relative torque around x.
            myRigidbody.AddRelativeTorque(((-fixedAcceleration.y) + increment) * (fatorX * plusFator) * Time.deltaTime,
                                          ((-fixedAcceleration.x) + increment) * (fatorY * plusFator) * Time.deltaTime,
                                          0);
        }
    }

    /// <summary>
    /// The current tilt becomes the neutral pose. The stored rotation takes (0,0,-1) to the
    /// snapshot, so its inverse maps the snapshot back to (0,0,-1). Holding that pose then yields x
    /// and y near zero, leaving only increment to drive the torque.
    /// </summary>
    public void CalibrateAccelerometer()
    {
        isCalibrating = true;

        transform.rotation = Quaternion.Euler(0, 0, 0);
        Vector3 accelerationSnapshot = Input.acceleration;
        Quaternion rotateQuaternion = Quaternion.FromToRotation(new Vector3(0, 0, -1), accelerationSnapshot);
        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, rotateQuaternion, new Vector3(1, 1, 1));

        calibrationMatrix = matrix.inverse;

        isCalibrating = false;
    }

    IEnumerator ResetMyRigidbody()
    {
        yield return null;

        // The two toggles leave isKinematic at its original value.
        myRigidbody.isKinematic = !myRigidbody.isKinematic;
        myRigidbody.isKinematic = !myRigidbody.isKinematic;
    }

    private enum InputMode
    {
        Gyro,
        Acce
    }
}
