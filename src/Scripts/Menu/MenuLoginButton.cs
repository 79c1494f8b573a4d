/*
 * Shows the platform social login state on a menu button. When authenticated, it shows the user's
 * name and the full-colour store icon and disables the button. When not, it shows "LOGIN", a
 * greyscale icon and a clickable button. It refreshes on every enable but does nothing outside the
 * scene named "Menu".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DraveZo;

public class MenuLoginButton : MonoBehaviour
{
    [SerializeField]
    private Button myButton;
    [SerializeField]
    private Text userName;
    [SerializeField]
    private Image storeIcon;
    [SerializeField]
    private Sprite androidIcon;
    [SerializeField]
    private Sprite iosIcon;

    [SerializeField]
    private Material defaultMaterial;
    [SerializeField]
    private Material grayscaleMaterial;

    bool checkState;
    /// <summary>
    /// Placeholder written into the name label when there is no internet connection.
    /// </summary>
    string lockedInfo = "---";

    void Awake()
    {
        storeIcon.sprite = androidIcon;
    }
    void OnEnable()
    {
        UpdateLoginButton();
    }
    public void UpdateLoginButton()
    {
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            if (Social.localUser.authenticated)
            {
                TextController.instance.WriteText(userName, Social.localUser.userName);
                storeIcon.material = defaultMaterial;
                myButton.interactable = false;
            }
            else
            {
                TextController.instance.WriteText(userName, "LOGIN");
                storeIcon.material = grayscaleMaterial;
                myButton.interactable = true;

                // Starts a cloud-save login by itself only when artificialIntelligence is 0 and
                // the menu has not asked yet. Setting the flag afterwards keeps later enables from
                // asking again.
                if (PlayerLevelController.artificialIntelligence == 0 && !CloudSaveController.instance.GetMenuLoginAsked())
                {
                    CloudSaveController.instance.CloudSaveLoginFromMenu();
                    CloudSaveController.instance.SetMenuLoginAsked(true);
                }
            }
        }
    }
    public void Action()
    {
        if (!Social.localUser.authenticated)
        {
            CloudSaveController.instance.CloudSaveLoginFromMenu();
        }
    }
    public void HasInternetConnection()
    {
        UpdateLoginButton();
    }
    public void NoInternetConnection()
    {
        TextController.instance.WriteText(userName, lockedInfo);
    }
    public void UpdateLoginButtonName(string newName)
    {
        userName.text = newName;
    }
    public void UpdateLoginButtonPicture(Texture newPicture)
    {
        // The texture must be a Texture2D for the cast. The sprite covers the whole texture with
        // its pivot at the bottom-left corner.
        storeIcon.sprite = Sprite.Create((Texture2D)newPicture, new Rect(0, 0, newPicture.width, newPicture.height), Vector2.zero);
    }

}
