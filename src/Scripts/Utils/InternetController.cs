using UnityEngine;

//Tells whether the device can reach the internet (store page, rate pop-up)
public class InternetController : MonoBehaviour
{
    public static InternetController instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    public void DeleteGameObject()
    {
        Destroy(gameObject);
    }

    public bool GetInternetStatus()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaCarrierDataNetwork:
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return true;
            default:
                return false;
        }
    }
}
