using System.Collections;
using UnityEngine;

namespace DraveZo
{
    /// <summary>
    /// The token that flies from the tokens bar to its slot when a mission is played.
    /// </summary>
    public class TokenSpriteAnimations : MonoBehaviour
    {
        [Header("References")]
        [SerializeField] private Transform tokenTransform;
        [SerializeField] private Transform targetTransform;
        [SerializeField] private Animator tokenAnimator;

        [Header("Parameters")]
        [SerializeField] private float duration = 0.6f;

        private Vector3 initialPosition;
        private Vector3 initialScale;

        private IEnumerator gotoPositionRoutine;

        void Awake()
        {
            initialPosition = tokenTransform.position;
            initialScale = tokenTransform.localScale;

            tokenTransform.gameObject.SetActive(false);
        }

        public void GotoPosition()
        {
            if (gotoPositionRoutine != null)
            {
                StopCoroutine(gotoPositionRoutine);
            }

            gotoPositionRoutine = GotoPositionRoutine();
            StartCoroutine(gotoPositionRoutine);
        }

        IEnumerator GotoPositionRoutine()
        {
            float timer = 0.0f;
            float t;

            tokenTransform.position = initialPosition;
            tokenTransform.localScale = initialScale;
            tokenTransform.gameObject.SetActive(true);

            while (timer < duration)
            {
                timer += Time.unscaledDeltaTime;
                t = Mathf.SmoothStep(0.0f, 1.0f, Mathf.Clamp01(timer / duration));

                tokenTransform.position = Vector3.Lerp(initialPosition, targetTransform.position, t);
                tokenTransform.localScale = Vector3.Lerp(initialScale, targetTransform.localScale, t);

                yield return null;
            }

            tokenTransform.position = targetTransform.position;
            tokenTransform.localScale = targetTransform.localScale;

            tokenAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);

            gotoPositionRoutine = null;
        }
    }
}
