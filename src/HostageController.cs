/*
 * Handles the end of a hostage's scripted moments, and does nothing once the player is dead.
 * DoneAnimation removes the character from the active list with no delay and returns it to the
 * pool. FreeTarget clears imImportant and takes the character out of the action.
 */
using UnityEngine;

public class HostageController : MonoBehaviour
{
    HumanController myHumanController;
    GameObject ObjectPooler;

    public bool imImportant;

    void Start()
    {
        myHumanController = GetComponent<HumanController>();
        ObjectPooler = GameObject.Find("ObjectPooler");
    }

    public void DoneAnimation()
    {
        if (!MasterController.instance.GameController.GetPlayerIsDead())
        {
            MasterController.instance.GameController.RemoveActiveCharacter(gameObject, 0f);
            myHumanController.SleepOnPooler();
        }
    }

    public void FreeTarget()
    {
        if (!MasterController.instance.GameController.GetPlayerIsDead())
        {
            imImportant = false;
            myHumanController.RemoveCharacterFromAction();
        }
    }
}
