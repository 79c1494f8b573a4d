/*
 * Tutorial step whose Action asks MenuGameController to confirm the product purchase.
 */
using UnityEngine;

public class ButtonConfirmPurchaseTutorial : MonoBehaviour
{
    void Action()
    {
        MasterController.instance.MenuGameController.BuyProduct();
    }
}
