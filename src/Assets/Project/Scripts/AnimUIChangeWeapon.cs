using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The change weapon button of the mission HUD: the icon of the weapon in use, the icon of the other one,
/// and the ammo left of the special weapon.
/// </summary>
public class AnimUIChangeWeapon : MonoBehaviour
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private Image activeIcon;
    [SerializeField]
    private Image previousIcon;
    [SerializeField]
    private Text ammoText;
    //Shown when the special weapon has no ammo left
    [SerializeField]
    private GameObject OutOfAmmoObject;

    [SerializeField]
    private Color iconOutOfAmmoColor = new Color(0.5f, 0.5f, 0.5f, 0.6f);

    private bool initialized;
    private bool specialOutOfAmmo;

    private Sprite spriteTemp;

    private Animator myAnimator;

    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        if (initialized)
        {
            return;
        }

        initialized = true;

        myAnimator = GetComponent<Animator>();
        button.onClick.AddListener(ButtonAction);
        OutOfAmmoObject.SetActive(false);
    }

    void ButtonAction()
    {
        if (MasterController.instance.ShotController != null)
        {
            MasterController.instance.ShotController.ChangeWeaponButton();
        }
    }

    //The weapons have been changed: the icons swap
    public void Animate()
    {
        Initialize();

        spriteTemp = activeIcon.sprite;
        activeIcon.sprite = previousIcon.sprite;
        previousIcon.sprite = spriteTemp;

        RefreshIconsColor();

        if (myAnimator)
        {
            myAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
        }
    }

    public void ButtonSpecialOutOfAmmo()
    {
        Initialize();

        specialOutOfAmmo = true;
        OutOfAmmoObject.SetActive(true);
        RefreshIconsColor();

        if (myAnimator)
        {
            myAnimator.SetTrigger(AnimatorStrings.hash_b_DISABLE);
        }
    }

    public void SetSprites(Sprite newActiveIcon, Sprite newPreviousIcon)
    {
        Initialize();

        activeIcon.sprite = newActiveIcon;
        previousIcon.sprite = newPreviousIcon;

        RefreshIconsColor();
    }

    //Shows the button when the mission has a special weapon
    public void ButtonActive(bool newState)
    {
        Initialize();

        gameObject.SetActive(newState);
    }

    public void ButtonEnabled(bool newState)
    {
        Initialize();

        button.interactable = newState;
    }

    public void RefreshAmmoText()
    {
        Initialize();

        if (MasterController.instance.SpecialMagazineController == null)
        {
            ammoText.text = string.Empty;
            return;
        }

        int ammoTotal = MasterController.instance.SpecialMagazineController.ammoTotal;

        TextController.instance.WriteText(ammoText, ammoTotal.ToString());

        specialOutOfAmmo = ammoTotal <= 0;
        OutOfAmmoObject.SetActive(specialOutOfAmmo);
        RefreshIconsColor();
    }

    //The special weapon icon is greyed while it has no ammo
    void RefreshIconsColor()
    {
        bool usingSpecialWeapon = MasterController.instance.ShotController != null && MasterController.instance.ShotController.GetUsingSpecialWeapon();

        activeIcon.color = (specialOutOfAmmo && usingSpecialWeapon) ? iconOutOfAmmoColor : Color.white;
        previousIcon.color = (specialOutOfAmmo && !usingSpecialWeapon) ? iconOutOfAmmoColor : Color.white;
    }
}
