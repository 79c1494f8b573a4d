/*
 * Turns on the boat's assigned water trail when the boat starts.
 */
using UnityEngine;

public class Motorboat : MonoBehaviour
{
    [SerializeField]
    private GameObject motorboatTrail;

    private void Start()
    {
        motorboatTrail.SetActive(true);
    }
}
