using UnityEngine;

//Marks a gas canister: an explosive prop that is shot to kill the enemies around it.
//The AI player only shoots it while an enemy is aiming (SureShotIdleController).
public class GasCanister : MonoBehaviour
{
}
