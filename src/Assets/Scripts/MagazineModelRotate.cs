/*
 * Serializable settings record for a model to rotate. The target GameObject, speed, delay,
 * direction and bulletsInterval (default 1) are set in the Inspector, while hidden fields hold
 * angle and rotation values, with snapshot copies, for runtime code to use.
 */
using UnityEngine;

[System.Serializable]
public class MagazineModelRotate
{
    public enum RotateDirection
    {
        Forward,
        Back,
        Up,
        Down,
        Left,
        Right,
    }

    public GameObject ModelToRotate;

    public float speed;

    public float delayToRotate;

    public RotateDirection rotateDirection;

    public int bulletsInterval = 1;


    [HideInInspector]
    public float actualAngle;

    [HideInInspector]
    public float targetAngle;

    [HideInInspector]
    public float actualAngleSnapshot;

    [HideInInspector]
    public float targetAngleSnapshot;

    [HideInInspector]
    public Quaternion modelToRotateInitialRotation;

    [HideInInspector]
    public Quaternion modelToRotateInitialRotationSnapshot;
}
