/*
 * Exposes parameterless public methods that pass reload and shell steps on to the
 * MagazineController of the assigned magazine object. The sound methods pass straight to
 * SoundController.instance. Each magazine step is skipped when the magazine had no
 * MagazineController in Awake. The sound relays have no such check.
 */
using UnityEngine;

public class MagazineAnimationEvents : MonoBehaviour {

    [SerializeField]
    private GameObject magazine;

    MagazineController magazineController;

    void Awake()
    {
        // The magazine field must be assigned, or Awake throws.
        if (magazine.GetComponent<MagazineController>())
        {
            magazineController = magazine.GetComponent<MagazineController>();
        }
    }

    public void ReloadComplete()
    {
        // Unity's bool conversion is false for a missing or destroyed controller.
        if (magazineController)
        {            
            // The coroutine runs on the controller, so it stops with the controller's object, not
            // with this one.
            magazineController.StartCoroutine(magazineController.ReloadComplete());
        }
    }

    public void BulletsReset()
    {
        if (magazineController)
        {
            magazineController.BulletsReset();
        }        
    }

    public void ReplaceShells()
    {
        if (magazineController)
        {
            // Sends the same BulletsReset call as BulletsReset above.
            magazineController.BulletsReset();
        }
    }

    public void EjectClip()
    {          
        if (magazineController)
        {           
            magazineController.EjectClip();
        }
    }
    public void ResetClipTransform()
    {      
        if (magazineController)
        {
            magazineController.ResetClipTransform();
        }
    }

    public void EjectShell()
    {     
        if (magazineController)
        {
            magazineController.EjectShell();
        }
    }
    
    public void PumpAnimationBack()
    {                
        if (magazineController)
        {            
            magazineController.PumpAnimationBack();
        }        
    }

    public void HideBullets()
    {
       
    }
    /// <summary>
    /// Each sound relay needs SoundController.instance to be set when it is called.
    /// </summary>
    public void playReloadSoundIn() { SoundController.instance.playReloadSoundIn(); }
    public void playReloadSoundOut() { SoundController.instance.playReloadSoundOut(); }
    public void playPentNoise() { SoundController.instance.playPentNoise(); }
    public void playInsertBulletSFX() { SoundController.instance.playBulletInsertion(); }

    public void playWeaponClick() { SoundController.instance.playWeaponClick(); }
    public void playWeaponClosing() { SoundController.instance.playWeaponClosing(); }
    public void playShotgunPumpP1() { SoundController.instance.playShotgunPumpP1(); }
    public void playShotgunPumpP2() { SoundController.instance.playShotgunPumpP2(); }
}
