/*
 * Tutorial step whose Action asks MenuGameController to buy the product with ads.
 */
using UnityEngine;

public class ButtonBuyWithAdsTutorial : MonoBehaviour
{
    void Action()
    {
        MasterController.instance.MenuGameController.BuyProductWithAds();
    }
}
