using UnityEngine;

//The player's own body (the scene object "Player"): shown when the player dies, with one of its skins.
public class PlayerCharacter : MonoBehaviour
{
    //Where the camera looks at the dead player
    public GameObject bodyCenter;

    [SerializeField]
    private GameObject[] skins;

    private Animator myAnimator;
    private int currentSkin;

    private void Awake()
    {
        myAnimator = GetComponent<Animator>();
    }

    public void AnimateDie()
    {
        if (myAnimator == null)
        {
            myAnimator = GetComponent<Animator>();
        }
        myAnimator.SetTrigger(AnimatorStrings.hash_t_DIE);
    }

    public void ChangeSkin(int skinIndex)
    {
        if (skins.Length == 0)
        {
            return;
        }

        currentSkin = Mathf.Clamp(skinIndex, 0, skins.Length - 1);
        for (int i = 0; i < skins.Length; i++)
        {
            if (skins[i] != null)
            {
                skins[i].SetActive(i == currentSkin);
            }
        }
    }
}
