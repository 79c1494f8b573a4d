using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    /// <summary>
    /// Photo of an act on a chapter board of the mission select screen.
    /// </summary>
    public class ActPhotoController : MonoBehaviour
    {
        #region references

        [Header("References")]
        [SerializeField] private Button _button;
        [SerializeField] Transform relationshipLinePosition;
        [SerializeField] Renderer photoRenderer;
        [SerializeField] Material lockedPhotoMaterial;
        [SerializeField] Image completionFill;
        [SerializeField] Text completionText;
        [SerializeField] GameObject LockedObject;
        [SerializeField] GameObject CompletedObject;
        [SerializeField] GameObject StarsToUnlockObject;
        [SerializeField] Text starsToUnlockText;

        [HideInInspector]
        public Button button
        {
            get
            {
                return _button;
            }
        }

        Transform myTransform;
        #endregion

        void Awake()
        {
            myTransform = transform;
        }

        public void SetActPhoto(bool unlocked, Material photoMaterial, float completionProgress, string starsToUnlock, bool showStarsToUnlock)
        {
            _button.interactable = unlocked;

            if (unlocked && photoMaterial != null)
            {
                photoRenderer.sharedMaterial = photoMaterial;
            }
            else if (!unlocked)
            {
                photoRenderer.sharedMaterial = lockedPhotoMaterial;
            }

            LockedObject.SetActive(!unlocked);

            completionProgress = unlocked ? Mathf.Clamp01(completionProgress) : 0.0f;
            completionFill.fillAmount = completionProgress;
            completionText.text = unlocked ? Mathf.FloorToInt(completionProgress * 100.0f) + "%" : string.Empty;
            CompletedObject.SetActive(unlocked && completionProgress >= 1.0f);

            // Stars the player still needs for the next act
            starsToUnlockText.text = starsToUnlock;
            StarsToUnlockObject.SetActive(showStarsToUnlock);
        }

        public Transform GetRelationshipLinePosition()
        {
            return relationshipLinePosition;
        }

        public Transform GetTransform()
        {
            if (myTransform == null) myTransform = transform;
            return myTransform;
        }
    }
}
