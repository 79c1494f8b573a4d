/*
 * Lets a tutorial step trigger the mods screen's big-head toggle.
 */
using UnityEngine;

public class BigHeadToggleTutorialAction : MonoBehaviour
{
    [SerializeField] MenuModsScreen ModsScreen;

    public void Action()
    {
        ModsScreen.BigHeadAction();
    }
}
