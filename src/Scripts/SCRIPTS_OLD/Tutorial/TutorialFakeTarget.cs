/*
 * Relays an Action call to TargetObject through SendMessage, so the Action methods on its
 * components run.
 */
using UnityEngine;

public class TutorialFakeTarget : MonoBehaviour
{
    public GameObject TargetObject;
    public void Action()
    {
        TargetObject.SendMessage("Action");
    }
}
