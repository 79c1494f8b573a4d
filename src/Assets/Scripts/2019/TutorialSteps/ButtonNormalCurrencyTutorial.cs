/*
 * Tutorial step whose Action asks MenuGameController for the normal-currency purchase.
 */
using UnityEngine;

public class ButtonNormalCurrencyTutorial : MonoBehaviour
{
    void Action()
    {
        MasterController.instance.MenuGameController.PurchaseNormalSettings();
    }
}
