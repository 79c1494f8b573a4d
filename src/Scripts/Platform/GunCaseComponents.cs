/*
 * Exposes the animators and spark objects of a gun case through read-only properties. The case's
 * own Animator is fetched in Awake, so myAnimator is null until Awake has run.
 */
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    public class GunCaseComponents : MonoBehaviour
    {
        private Animator _myAnimator;
        [SerializeField] private Animator[] _padlocksAnimator;
        [SerializeField] private Animator[] _circlesAnimator;
        [SerializeField] private GameObject[] _Sparks;

        public Animator myAnimator => _myAnimator;
        public Animator[] padlocksAnimator => _padlocksAnimator;
        public Animator[] circlesAnimator => _circlesAnimator;
        public GameObject[] Sparks => _Sparks;

        private void Awake()
        {
            _myAnimator = GetComponent<Animator>();
        }
    }
}
