using UnityEngine;

//A screen-wide blocker (UI raycast target and 3-D collider) that keeps the player from touching the scene
//while a tutorial step is shown.
public class InterfaceBlocker : MonoBehaviour
{
    [SerializeField]
    private GameObject blocker;

    public void Activate()
    {
        blocker.SetActive(true);
    }

    public void Deactivate()
    {
        blocker.SetActive(false);
    }
}
