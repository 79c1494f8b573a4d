/*
 * Shows a short purchase confirmation with the product name and icon. It closes itself after two
 * seconds, or earlier through ClosePopUp, and then runs the callback passed to
 * SetPurchaseConfirmation. A coroutine delays the display by one frame before it turns on the
 * pop-up camera and plays the cash sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuPurchaseConfirmationPopUp : MonoBehaviour
{
    // Prefab Child
    [SerializeField]
    GameObject MyChild;

    [SerializeField]
    Text productNameText;

    [SerializeField]
    Image productIcon;

    [SerializeField]
    AudioClip cashSound;

    // Control Bool
    bool popUpActive = false;
    
    System.Action CallFunctionTemp;

    public bool GetPopUpActive
    {
        get { return popUpActive; }
    }

    public void SetPurchaseConfirmation(string name, Sprite icon, System.Action CallFunction)
    {
        TextController.instance.WriteText(productNameText, name);

        productIcon.sprite = icon;
        productIcon.preserveAspect = true;

        CallFunctionTemp = CallFunction;

        popUpActive = true;

        StartCoroutine(SetPopUpActive());
        StartCoroutine(ClosePopUpAutomatically());
    }

    IEnumerator SetPopUpActive()
    {
        yield return null;

        MasterController.instance.MenuPopUpController.SetCameraActive(true);

        MyChild.SetActive(true);

        SoundController.instance.playAudio(cashSound, false);
    }

    IEnumerator ClosePopUpAutomatically()
    {
        yield return new WaitForSeconds(2);

        ClosePopUp();
    }

    public void ClosePopUp()
    {
        // This guard means a manual close followed by the timed close invokes the callback only
        // once.
        if(popUpActive)
        {
            popUpActive = false;

            MyChild.SetActive(false);

            MasterController.instance.MenuPopUpController.SetCameraActive(false);

            CallFunctionTemp.Invoke();
        }
    }
}
