using UnityEngine;

/// <summary>
/// The animated hint on the HUD that asks the player to reload.
/// </summary>
public class ReloadAnimation : MonoBehaviour
{
    [SerializeField]
    private GameObject MyChild;

    private bool animating;

    private Animator myAnimator;

    void Awake()
    {
        myAnimator = GetComponent<Animator>();
        MyChild.SetActive(false);
    }

    //Called with SendMessage("Animate") as the reload warning
    public void Animate()
    {
        animating = true;
        MyChild.SetActive(true);

        if (myAnimator)
        {
            myAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
        }
    }

    public void StopAnimation()
    {
        if (myAnimator && animating)
        {
            myAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
        }

        animating = false;
        MyChild.SetActive(false);
    }
}
