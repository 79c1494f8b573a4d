/*
 * Exposes the padlock animators assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunCaseElements : MonoBehaviour
{
    [SerializeField] private Animator[] padlocksAnimator;

    public Animator[] GetPadlocksAnimator()
    {
        return padlocksAnimator;
    }
}
