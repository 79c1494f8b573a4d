using UnityEngine;

//Parent of every FX pool of the mission (shot hits, decals, explosions, steam spray).
//ShotController finds it and takes each pool from its children.
public class FXPooler : MonoBehaviour
{
}
