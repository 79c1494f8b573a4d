/*
 * Deactivates its GameObject as soon as it wakes, unless active is cleared.
 */
using UnityEngine;

public class HideInPlayMode : MonoBehaviour
{
    public bool active = true;
    void Awake()
    {
        if(active)
        {
            gameObject.SetActive(false);
        }
        
    }
}
