using UnityEngine;

//What an explosion tells the objects in its reach: the ray from the explosion to the object, the explosion's force
//and a hit on the object (point and normal) for the objects that react to shots.
public class ExplodeParameters
{
    public Ray myRay;
    public float explosionForce;
    public RaycastHit myHit;

    public ExplodeParameters()
    {
    }
}
